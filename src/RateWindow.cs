/*
 * Runs a rating prompt. Invoke opens the window only while the saved rated flag is zero, and
 * Enable clears the thanks panel, the input text and the stars. A star click fills the stars up to
 * the clicked index. Indexes below 3 play the "Resize" animation, while 3 and above set the rated
 * flag and, after one unscaled second, call OnClick_Send to show the thanks window. Sending or
 * closing also stores the flag, so Invoke does not open the prompt again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RateWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so Settings can reach it only after this component has started.
    /// </summary>
    public static RateWindow instance;

    [SerializeField] private GameObject ThanksWindow;
    [SerializeField] private Animator resizeAnimator;
    [SerializeField] private InputField inputField;

    [Space(5)]
    [SerializeField] private Image[] Stars;
    [SerializeField] private Sprite StarFull;
    [SerializeField] private Sprite StarEmpty;

    public static readonly string PlayerRatedSaveKey = "PlayerRatedSaveKey";

    void Start()
    {
        instance = this;
    }

    public void Enable()
    {
        ThanksWindow.SetActive(false);
        inputField.placeholder.enabled = true;
        inputField.text = "";

        resizeAnimator.Play("Default");
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].sprite = StarEmpty;
        }
    }

    /// <summary>
    /// starClicked is zero-based. Index 2 fills stars 0 to 2 and takes the low branch, while index
    /// 3 fills stars 0 to 3 and takes the high branch.
    /// </summary>
    public void OnClick_Star(int starClicked)
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        for (int i = 0; i < Stars.Length; i++)
        {
            if (i <= starClicked) Stars[i].sprite = StarFull;
            else Stars[i].sprite = StarEmpty;
        }

        if (starClicked < 3) Star012();
        else Star45();
    }

    void Star012()
    {
        resizeAnimator.Play("Resize");
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
    }

    void Star45()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        StartCoroutine(_Star45());

        PlayerPrefs.SetInt(PlayerRatedSaveKey, 1);
    }

    IEnumerator _Star45()
    {
        // Realtime wait, so the delay still passes when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1);

        OnClick_Send();
    }

    public void OnClick_Send()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        ThanksWindow.SetActive(true);
        ThanksWindow.GetComponent<Window>().Open();

        PlayerPrefs.SetInt(PlayerRatedSaveKey, 1);
    }

    public void OnClick_Close()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);

        PlayerPrefs.SetInt(PlayerRatedSaveKey, 1);
        this.GetComponent<Window>().Close();
    }

    public void Invoke()
    {
        // Any nonzero value counts as rated, and a missing key reads as 0.
        if (PlayerPrefs.GetInt(PlayerRatedSaveKey, 0) != 0) return;

        this.GetComponent<Window>().Open();
        Enable();
    }
}
