/*
 * Button callback that plays the sound chosen in the inspector through the SoundManager singleton.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    [SerializeField]
    private SoundManager.ChooseSound chooseSound;

    public void OnClick_PlaySound()
    {
        SoundManager.instance.PlaySound(chooseSound);
    }
}
