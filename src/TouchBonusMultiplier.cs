/*
 * Fills a progress bar while RaiseBonus runs and steps through BonusDataList one tier at a time.
 * Each time the bar fills, the current Bonus is raised through OnProgressLineFilled and its name
 * goes into the multiplier text and a flash. If another tier remains, the bar restarts for it.
 * Completing the first tier also fades the multiplier panel in. ResetBonus stops all of this,
 * empties the bar, returns to the first tier and fades the panel out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TouchBonusMultiplier : MonoBehaviour
{
    [Header("Бонусы")]
    public List<Bonus> BonusDataList = new List<Bonus>();

    /// <summary>
    /// Raised with the Bonus whose tier was just completed, before the index moves on.
    /// </summary>
    public UnityEventBonus OnProgressLineFilled;

    /// <summary>
    /// Index of the tier being filled; it reaches BonusDataList.Count once every tier is done,
    /// which ends the fill loop.
    /// </summary>
    private int currentBonusDataIndex = 0;

    [Space(10)]
    [Header("Множитель")]
    [SerializeField]
    private CanvasGroup MultiplierCanvasGroup;

    [SerializeField]
    private Text MultiplierValueText;

    private Vector3 targetHideScaleMultiplierGO = Vector3.one * 0.5f, targetShowScaleMultiplierGO = Vector3.one;

    [SerializeField]
    private float MultiplierTransitionSpeed = 10;

    /// <summary>
    /// Turns the 100 in the fill formula back into a 0..1 fraction, so a tier fills in
    /// TouchTimeIntervalToReachInSeconds.
    /// </summary>
    private float coeffitient = 1 * 0.01f;

    [Header("Полоса прогресса")]
    [SerializeField]
    private Image ProgressLine;

    [Header("Флэш эффекты")]
    [SerializeField]
    private CanvasGroup MultiplierNameFlashCanvasGroup;

    private Vector3 endScaleMultiplierNameFlash = Vector3.one * 5;

    [SerializeField]
    private Text MultiplierNameFlashText;

    private CanvasGroup RoundFlash;

    public void RaiseBonus()
    {
        // Each call starts its own fill coroutine, which runs until all tiers are filled or
        // ResetBonus stops it.
        StartCoroutine(IncreaseBonusCoroutine());
    }

    private IEnumerator IncreaseBonusCoroutine()
    {
        while (true)
        {
            if(BonusDataList.Count == currentBonusDataIndex)
            {
                break;
            }

            Bonus currentBonusData = BonusDataList[currentBonusDataIndex];
            
            
            // Works out to deltaTime / TouchTimeIntervalToReachInSeconds: with 2 seconds and a
            // 0.02 s frame, 100 / 2 * 0.01 * 0.02 = 0.01 per frame, so about 100 frames fill the
            // bar.
            float changeAmount = 100 / currentBonusData.TouchTimeIntervalToReachInSeconds * coeffitient * Time.deltaTime;

            ProgressLine.fillAmount += changeAmount;
            

            // Image clamps fillAmount to 0..1, so the last step lands on exactly 1 even when it
            // overshoots.
            if (ProgressLine.fillAmount == 1)
            {
                
                OnProgressLineFilled?.Invoke(currentBonusData);
                
                currentBonusDataIndex++;

                MultiplierValueText.text = currentBonusData.Name;
                StartCoroutine(DoFlash(MultiplierNameFlashCanvasGroup, Vector3.one, endScaleMultiplierNameFlash));
                if (currentBonusDataIndex > 0)
                {
                    if (currentBonusDataIndex == 1)
                    {
                        StartCoroutine(ShowMultiplierValue());
                    }
                    
                    MultiplierNameFlashText.text = currentBonusData.Name;
                    
                }

                // The bar is emptied only when another tier remains; after the last one it stays
                // full and the next pass exits the loop.
                if (BonusDataList.Count > currentBonusDataIndex)
                {
                    ProgressLine.fillAmount = 0;
                }
                
            }

            yield return null;
        }
    }

    public void ResetBonus()
    {
        ProgressLine.fillAmount = 0;
        currentBonusDataIndex = 0;
        // Stopping every coroutine first ends the fill, show and flash animations; the hide
        // coroutine is started afterwards so it is not stopped as well.
        this.StopAllCoroutines();
        StartCoroutine(HideMultiplierValue());
        MultiplierNameFlashCanvasGroup.transform.localScale = Vector3.one;
        MultiplierNameFlashCanvasGroup.alpha = 0;
    }


    private IEnumerator ShowMultiplierValue()
    {
        MultiplierCanvasGroup.transform.localScale = targetHideScaleMultiplierGO;
        // The loop runs until both alpha and scale reach their targets.
        while (!(MultiplierCanvasGroup.alpha == 1f) | MultiplierCanvasGroup.transform.localScale != targetShowScaleMultiplierGO)
        {
            MultiplierCanvasGroup.alpha = Mathf.MoveTowards(MultiplierCanvasGroup.alpha, 1f, Time.deltaTime * MultiplierTransitionSpeed);
            MultiplierCanvasGroup.transform.localScale = Vector3.MoveTowards(MultiplierCanvasGroup.transform.localScale, targetShowScaleMultiplierGO, Time.deltaTime * MultiplierTransitionSpeed);
            yield return null;
        }
    }


    private IEnumerator HideMultiplierValue()
    {

        // As in the show loop, the fade ends once both alpha and scale arrive.
        while ( !(MultiplierCanvasGroup.alpha == 0f) | MultiplierCanvasGroup.transform.localScale != targetHideScaleMultiplierGO)
        {
            MultiplierCanvasGroup.alpha = Mathf.MoveTowards(MultiplierCanvasGroup.alpha, 0f, Time.deltaTime * MultiplierTransitionSpeed);
            MultiplierCanvasGroup.transform.localScale = Vector3.MoveTowards(MultiplierCanvasGroup.transform.localScale, targetHideScaleMultiplierGO, Time.deltaTime * MultiplierTransitionSpeed);
            yield return null;
        }
    }


    /// <summary>
    /// Grows canvasGroup toward targetScale at 20 units per second while alpha tracks the remaining
    /// share of the starting distance, so it fades from 1 to 0 as the scale arrives.
    /// </summary>
    private IEnumerator DoFlash(CanvasGroup canvasGroup, Vector3 originScale, Vector3 targetScale)
    {
        canvasGroup.gameObject.SetActive(true);

        float originDist = Vector3.Distance(canvasGroup.transform.localScale, targetScale);
        while (canvasGroup.transform.localScale != targetScale)
        {
            canvasGroup.transform.localScale = Vector3.MoveTowards(canvasGroup.transform.localScale, targetScale, Time.deltaTime * 20);
            float coefficient = 1f / originDist * Vector3.Distance(canvasGroup.transform.localScale, targetScale);
            canvasGroup.alpha = coefficient;
            yield return null;

        }

        // Restores scale and alpha for the next flash, then hides the object until DoFlash
        // activates it again.
        canvasGroup.transform.localScale = Vector3.one;
        canvasGroup.alpha = 1;
        canvasGroup.gameObject.SetActive(false);
    }

}
