/*
 * Fills the privacy window's captions with fixed Russian text on Russian-language devices and
 * English text otherwise, uppercasing every caption except the loading text. It does not use
 * Localizator, so Chinese devices get the English captions here.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyLocalizator : MonoBehaviour
{
    [SerializeField]
    private Text PrivacyPolicy;
    [SerializeField]
    private Text AgreeTxt;
    [SerializeField]
    private Text CloseTxt;
    [SerializeField]
    private Text WaiverTxt;

    [SerializeField]
    private Text PersonalizationAdsTxt;

    [SerializeField]
    private Text Loading;

    void Start()
    {
        // Checked once in Start; a later change of system language is not applied.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            RUS_Localization();
        }
        else
        {
            ENG_Localization();
        }
    }

    private void RUS_Localization()
    {
        PrivacyPolicy.text = "Политика конфиденциальности".ToUpper();
        AgreeTxt.text = "Принять".ToUpper();
        // The close caption reads "OK" in both languages.
        CloseTxt.text = "Ok".ToUpper();
        WaiverTxt.text = "Отказ".ToUpper();
        PersonalizationAdsTxt.text = "Персонализированная реклама".ToUpper();
        Loading.text = "Загрузка...";
    }

    private void ENG_Localization()
    {
        PrivacyPolicy.text = "Privacy policy".ToUpper();
        AgreeTxt.text = "Agree".ToUpper();
        CloseTxt.text = "Ok".ToUpper();
        WaiverTxt.text = "Waiver".ToUpper();
        PersonalizationAdsTxt.text = "Personalized ads".ToUpper();
        Loading.text = "Loading...";
    }
}
