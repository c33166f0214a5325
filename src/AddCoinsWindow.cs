/*
 * Fills a yes/no prompt with localized text, opens and closes the Window on the same object with a
 * click sound, and on request plays a rewarded video that grants 100 coins through CoinPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddCoinsWindow : MonoBehaviour
{
    Window Window;
    [SerializeField]
    Text QuestionText, YesText, NoText;

    void Start()
    {
        QuestionText.text = Localizator.GetTextValue("AddCoins");
        YesText.text = Localizator.GetTextValue("yes");
        NoText.text = Localizator.GetTextValue("no");

        // Window is assigned only here, so the click handlers must not run before Start or they
        // dereference a null field.
        Window = GetComponent<Window>();
    }

    public void OnClick_OpenWindow()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        Window.Open();
    }

    public void OnClick_CloseWindow()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        Window.Close();
    }

    public void OnShowAds()
    {
        // Clearing first keeps handlers from earlier requests from also firing. When
        // Constant.ShowVideo is false, openVideo invokes this event at once and the 100 coins
        // arrive without a video.
        Constant.instance.videoRewarded.RemoveAllListeners();
        Constant.instance.videoRewarded.AddListener(() => CoinPanel.instance.AddCoins(100));
        Constant.instance.openVideo();
    }
}
