/*
 * Drives the settings menu: it opens and closes its window, opens and resets the rate window, and
 * forwards the more-games and privacy buttons to Constant.instance. Music and sound toggles are
 * kept as 0/1 ints in PlayerPrefs under two keys. Each toggle flips the stored value, swaps the
 * button sprite and mutes or unmutes the matching SoundManager source. Start reads the same keys,
 * so the state carries over between launches.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    [SerializeField] private Window SettingsWindow;

    [Space(7)]
    [SerializeField] private Window Rate;

    /// <summary>
    /// A value of 1 means muted, and a missing key reads as 0, so music and sounds start enabled.
    /// </summary>
    public static string MusicIsDisable_saveKey = "MusicIsDisable_saveKey";
    public static string SoundsIsDisable_saveKey = "SoundsIsDisable_saveKey";

    [Header("Music/Sounds Settings")]
    [SerializeField] private Image MusicBtnImg;
    [SerializeField] private Image SoundsBtnImg;
    [SerializeField] Sprite SoundsMusicEnableSprt;
    [SerializeField] Sprite SoundsMusicDisableSprt;

    /// <summary>
    /// Applies the saved flags at launch, so the buttons and the mutes match them.
    /// </summary>
    void Start()
    {
        // Relies on SoundManager.instance, which is set in SoundManager.Awake; for objects loaded
        // together, Awake runs before Start.
        bool musicIsDisable = PlayerPrefs.GetInt(MusicIsDisable_saveKey, 0) != 0;
        MusicBtnImg.sprite = musicIsDisable ? SoundsMusicDisableSprt : SoundsMusicEnableSprt;
        SoundManager.instance.DisableMusic(musicIsDisable);

        bool soundsIsDisable = PlayerPrefs.GetInt(SoundsIsDisable_saveKey, 0) != 0;
        SoundsBtnImg.sprite = soundsIsDisable ? SoundsMusicDisableSprt : SoundsMusicEnableSprt;
        SoundManager.instance.DisableSounds(soundsIsDisable);
    }

    public void OnClick_OpenWindow()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        SettingsWindow.Open();
    }

    public void OnClick_CloseWindow()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        SettingsWindow.Close();
    }

    public void OnClick_Rate()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        Rate.Open();
        // Unlike RateWindow.Invoke, this path ignores the rated flag, so the player can open the
        // rating again from settings.
        RateWindow.instance.Enable();
    }

    public void OnClick_MoreGames()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        Constant.instance.jumpGame();
    }

    public void OnClick_PrivacyPolicy()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        Constant.instance.clickYS();
    }

    public void OnClick_SwitchMusic()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        // The stored flag, not a field, decides the branch, so 0 becomes 1 (mute) and 1 becomes 0
        // (unmute).
        if(PlayerPrefs.GetInt(MusicIsDisable_saveKey, 0) == 0)
        {
            PlayerPrefs.SetInt(MusicIsDisable_saveKey, 1);
            MusicBtnImg.sprite = SoundsMusicDisableSprt;
            SoundManager.instance.DisableMusic(true);
        }
        else
        {
            PlayerPrefs.SetInt(MusicIsDisable_saveKey, 0);
            MusicBtnImg.sprite = SoundsMusicEnableSprt;
            SoundManager.instance.DisableMusic(false);
        }
    }

    public void OnClick_SwitchSounds()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        // Same flip as the music toggle, applied to the effects source.
        if (PlayerPrefs.GetInt(SoundsIsDisable_saveKey, 0) == 0)
        {
            PlayerPrefs.SetInt(SoundsIsDisable_saveKey, 1);
            SoundsBtnImg.sprite = SoundsMusicDisableSprt;
            SoundManager.instance.DisableSounds(true);
        }
        else
        {
            PlayerPrefs.SetInt(SoundsIsDisable_saveKey, 0);
            SoundsBtnImg.sprite = SoundsMusicEnableSprt;
            SoundManager.instance.DisableSounds(false);
        }
    }
}
