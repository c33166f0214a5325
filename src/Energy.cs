/*
 * Tracks an energy pool of up to 10 units, saved to PlayerPrefs on every change. UseEnergy drains
 * one unit per second of summed frame time, RecoverOneEnergy adds one, and a rewarded video
 * refills the pool; every change refreshes the text, fill bar and timer.
 */
using SupersonicWisdomSDK;
using UnityEngine;
using UnityEngine.UI;

public class Energy : MonoBehaviour
{
    public static Energy instance;

    private int energyCount = 10;
    private int maxEnergyCount = 10;

    float energyUsageTime = 1;

    [SerializeField] Timer timer;

    [Space(7)]
    [SerializeField] Text EnergyCountTxt;
    [SerializeField] Image ProgressBar;

    float energyUsage;
    float energyUsedPerSession;

    public static string SaveKey_EnergyCount = "SaveKey_EnergyCount";

    private void Awake()
    {
        instance = this;

        energyCount = PlayerPrefs.GetInt(SaveKey_EnergyCount, maxEnergyCount);

        UpdateEnergyInfo();
    }
    void SaveEnergy()
    {
        PlayerPrefs.SetInt(SaveKey_EnergyCount, energyCount);
    }
    void UpdateEnergyInfo()
    {
        float count = energyCount;

        EnergyCountTxt.text = energyCount.ToString();
        // count is a float so this is not integer division; 7 of 10 gives 0.7.
        ProgressBar.fillAmount = count / maxEnergyCount;

        timer.specialMinutes = maxEnergyCount - energyCount;

        SaveEnergy();
    }

    public bool EnergyIsEmpty() 
    {
        return energyCount == 0;
    }
    public void UseEnergy()
    {
        energyUsage += Time.deltaTime;
        if (energyUsage >= energyUsageTime)
        {
            // Subtracting instead of resetting keeps the overshoot, so a frame ending at 1.02 s
            // leaves 0.02 s toward the next unit.
            energyUsage -= energyUsageTime;
            energyCount = Mathf.Clamp(energyCount - 1, 0, maxEnergyCount);
            UpdateEnergyInfo();
        }
    }
    void RecoverEnergy()
    {
        energyCount = maxEnergyCount;

        UpdateEnergyInfo();
    }
    public void RecoverOneEnergy()
    {
        energyCount = Mathf.Clamp(energyCount + 1, 0, maxEnergyCount);
        UpdateEnergyInfo();
    }

    public void ADSCallBack()
    {
        RecoverEnergy();
    }
    public void OnClick_RecoverEnergyForADS()
    {
        // Old listeners are removed so only this refill runs when the reward fires.
        Constant.instance.videoRewarded.RemoveAllListeners();
        Constant.instance.videoRewarded.AddListener(ADSCallBack);
        Constant.instance.openVideo();
    }
}
