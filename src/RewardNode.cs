/*
 * Persists across scene loads and passes reward success on to Constant's videoRewarded listeners.
 */
using UnityEngine;

public class RewardNode : MonoBehaviour
{
    void Start() {
        DontDestroyOnLoad(this);
    }

    public void RewardSuccess() {
        Constant.instance.videoRewarded.Invoke();
    }

    public void buySuccess() {
        
    }
}
