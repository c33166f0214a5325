/*
 * Shows the tutorial object until the player finishes it, storing completion in PlayerPrefs so
 * later launches hide it from Awake.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;

    string TutorIsEnd_SaveKey = "TutorIsEnd";
    string step_SaveKey = "step_SaveKey";

    [SerializeField] GameObject TutorGameObject;

    private void Awake()
    {
        instance = this;

        if (PlayerPrefs.GetInt(TutorIsEnd_SaveKey, 0) != 0)
        {
            // Zero-delay Invoke defers the hide instead of running it inside Awake.
            Invoke("DisableObj", 0f);
        }
    }
    public void SwipeEnd()
    {
        if (PlayerPrefs.GetInt(TutorIsEnd_SaveKey, 0) != 0)
        {
            return;
        }
        TutorIsEnd();

    }



    public void EnergyLose()
    {
        PlayerPrefs.GetInt(TutorIsEnd_SaveKey, 0);
    }


    public void TutorIsEnd()
    {
        PlayerPrefs.SetInt(TutorIsEnd_SaveKey, 1);
        // The tutorial stays visible for 1.5 s after completion before it is hidden.
        Invoke("DisableObj", 1.5f);
    }

    void DisableObj()
    {
        TutorGameObject.SetActive(false);
    }
}
