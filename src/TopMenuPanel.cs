/*
 * Switches the top panel parts on and off together. OnActivate resumes the coin icon animation,
 * starts adding coins and raises the touch bonus, while OnReset pauses the animation, stops adding
 * coins and resets the bonus.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that exist on top. Contains: coins, multiply
/// </summary>
public class TopMenuPanel : MonoBehaviour
{
    [SerializeField] private TouchBonusMultiplier touchBonusMultiplier;
    [SerializeField] private CoinPanel coinPanel;

    public void OnActivate()
    {
        coinPanel.IconAnimator.speed = 1f;
        coinPanel.StartAddingCoins();
        touchBonusMultiplier.RaiseBonus();
    }

    public void OnReset()
    {
        coinPanel.IconAnimator.speed = 0f;
        coinPanel.StopAddingCoins();
        touchBonusMultiplier.ResetBonus();
    }
}
