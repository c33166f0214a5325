/*
 * Panel button handler that casts its int argument to a category, chooses it and plays a click
 * sound.
 */
using SupersonicWisdomSDK;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationPanel : BallPanel
{
    public void OnClick_ChooseCustomBall(int index)
    {
        CustomizationManager.instance.ChooseCustomBall((BallsManager.Category)index);
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
    }
}
