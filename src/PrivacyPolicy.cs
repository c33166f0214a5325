/*
 * Runs the privacy consent window. Start shows the policy text from a static cache, or downloads
 * it from the Urls in turn, and opens the window when PlayerPrefs holds no consent, with the agree
 * button in place of close. Agree stores consent and the personalized-ads choice in PlayerPrefs
 * and in the static flags. Agreeing with the consent toggle off goes to Waiver, which clears
 * consent and then reloads the scene or quits. The static fields keep the text and flags across
 * scene reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class PrivacyPolicy : MonoBehaviour
{
    public static PrivacyPolicy instance;

    public static bool PrivacyPolicyIsAgree;
    /// <summary>
    /// Filled after a successful download. Being static, it survives the scene reload done by
    /// Waiver, so the next Initialization skips the download.
    /// </summary>
    public  static string dataPrivacyPolicy = string.Empty;
    public static bool isPersonalizedAds = true;

    private string NorvarixId = "YOUR_APP_ID";
    public readonly string PrivacyAgree_SaveKey = "PrivacyAgree_SaveKey";
    public readonly string PersonalizedAds_SaveKey = "PersonalizedAds_SaveKey";
    private string[] Urls = { "http://policy-service.example/api/privacy/", "http://game-studio.example/privacy_text.php/" };
    /// <summary>
    /// Index into Urls of the endpoint being tried. It only grows, and each new instance starts
    /// again at the first one.
    /// </summary>
    private int CurrentUrl = 0;

    [SerializeField]
    public Window PolicyWindow;

    [Space(7)]
    [SerializeField]
    private Text PrivacyPolicyTxt;
    [SerializeField]
    private GameObject MainObjects;
    [SerializeField]
    private GameObject LoadingTxt;

    [Space(7)]
    [SerializeField]
    private GameObject CloseBtn;
    [SerializeField]
    private GameObject AgreeBtn;

    [SerializeField]
    private Toggle AgreeTggl;

    [Header("Ads Privacy")]
    [SerializeField]
    private Toggle PersonalizedAdsTggl;

    void Start()
    {
        instance = this;

        Initialization();
    }

    private void Initialization()
    {
        // With no cached text, the main content stays hidden behind the loading text until the
        // download coroutine finishes.
        if (string.IsNullOrEmpty(dataPrivacyPolicy))
        {
            EnableMainObjects(false);
            StartCoroutine(LoadPrivacyPolicyText());
        }
        else
        {
            PrivacyPolicyTxt.text = dataPrivacyPolicy;
        }

        // A missing value reads as 0, meaning no consent, so the first launch opens the window
        // with only the agree button.
        if (PlayerPrefs.GetInt(PrivacyAgree_SaveKey, 0) == 0)
        {
            PrivacyPolicyIsAgree = false;

            PolicyWindow.Open(2f);
            CloseBtn.SetActive(false);
            AgreeBtn.SetActive(true);
        }
        else
        {
            PrivacyPolicyIsAgree = true;

            CloseBtn.SetActive(true);
            AgreeBtn.SetActive(false);
        }

        // Personalized ads stay on unless 0 was stored. Only the off case is applied here, so
        // otherwise the toggle keeps its inspector state.
        if (PlayerPrefs.GetInt(PersonalizedAds_SaveKey, 1) == 0)
        {
            PersonalizedAdsTggl.isOn = false;
            isPersonalizedAds = false;
        }


        // A value of 1 is the top of the scroll view, so the policy is shown from its start.
        GetComponentInChildren<ScrollRect>(true).verticalNormalizedPosition = 1;
    }

    public void Agree()
    {
        if (!AgreeTggl.isOn)
        {
            Waiver();
            return;
        }

        CloseBtn.SetActive(true);
        AgreeBtn.SetActive(false);
        PrivacyPolicyIsAgree = true;

        if (PersonalizedAdsTggl.isOn)
        {
            PlayerPrefs.SetInt(PersonalizedAds_SaveKey, 1);
            isPersonalizedAds = true;
        }
        else
        {
            PlayerPrefs.SetInt(PersonalizedAds_SaveKey, 0);
            isPersonalizedAds = false;
        }

        PlayerPrefs.SetInt(PrivacyAgree_SaveKey, 1);
        PolicyWindow.Close();
        GetComponentInChildren<ScrollRect>(true).verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Closing also goes through Agree, so it is checked against the consent toggle and saves both
    /// settings.
    /// </summary>
    public void Close()
    {
        Agree();
    }

    public void Waiver()
    {
        // A player who had agreed before gets a fresh scene load, where Initialization reopens the
        // window. One who never agreed quits the app.
        if (PlayerPrefs.GetInt(PrivacyAgree_SaveKey, 0) != 0)
        {
            PlayerPrefs.SetInt(PrivacyAgree_SaveKey, 0);
            PrivacyPolicyIsAgree = false;

            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            PlayerPrefs.SetInt(PrivacyAgree_SaveKey, 0);
            PrivacyPolicyIsAgree = false;

            Application.Quit();
        }
    }

    private void EnableMainObjects(bool value)
    {
        MainObjects.SetActive(value);
        if (value)
        {
            LoadingTxt.SetActive(false);
        }
        else
        {
            LoadingTxt.SetActive(true);
        }
    }

    IEnumerator LoadPrivacyPolicyText()
    {
        if (string.IsNullOrEmpty(dataPrivacyPolicy))
        {
            // The URL is the current base address followed by the app id and a slash.
            string url = Urls[CurrentUrl] + NorvarixId + "/";

            UnityWebRequest www = UnityWebRequest.Get(url);
            // Each endpoint gets two seconds before its request is aborted.
            www.timeout = 2;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                www.Dispose();
                // On failure, the next endpoint is tried in a new coroutine and this one ends.
                // Once the last one fails, the content is revealed without downloaded text.
                // Example: with two URLs, two failures bring CurrentUrl to 2 and reveal the
                // window.
                CurrentUrl++;

                if (CurrentUrl < Urls.Length)
                {
                    StartCoroutine(LoadPrivacyPolicyText());
                }
                else
                {
                    EnableMainObjects(true);
                    yield break;
                }
            }
            else
            {
                Debug.Log(url);
                Debug.Log(www.downloadHandler.text);

                JSONNode data;

                try
                {
                    data = JSON.Parse(www.downloadHandler.text);
                }
                catch (System.Exception ex)
                {
                    // Malformed JSON is treated like an empty reply, so the next endpoint is
                    // tried.
                    data = null;
                    Debug.Log(ex.StackTrace);
                }
                www.Dispose();
                
                // A reply without a "privacy" text counts as none, so the next URL is tried.
                if (data != null && !string.IsNullOrEmpty(data["privacy"]))
                {
                    dataPrivacyPolicy = data["privacy"];
                    print(dataPrivacyPolicy);

                    if (!string.IsNullOrEmpty(dataPrivacyPolicy))
                    {
                        PrivacyPolicyTxt.text = dataPrivacyPolicy;
                        EnableMainObjects(true);
                        yield break;
                    }
                }
                else
                {
                    CurrentUrl++;
                    if (CurrentUrl < Urls.Length)
                    {
                        StartCoroutine(LoadPrivacyPolicyText());
                    }
                    else
                    {
                        EnableMainObjects(true);
                        yield break;
                    }
                }

            }
        }
    }
}
