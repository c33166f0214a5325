/*
 * A click forwards to the Event set in the inspector. UnlockStep raises a saved counter under
 * UnlockCustom_SaveKey by one, starting from 0 if nothing is saved, so the first call stores 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CustomizationLocker : MonoBehaviour
{
    public static readonly string UnlockCustom_SaveKey = "UnlockCustom_SaveKey";

    [SerializeField] Window InfoWindow;
    [SerializeField] Text InfoTxt;
    [Space(7)]
    [SerializeField] UnityEvent Event;

    int countForUnlock = 10;
    public void OnClick()
    {
        Event.Invoke();
    }

    public static void UnlockStep()
    {
        int _unlockStep = PlayerPrefs.GetInt(UnlockCustom_SaveKey, 0);
        _unlockStep++;
        PlayerPrefs.SetInt(UnlockCustom_SaveKey, _unlockStep);
    }
}
