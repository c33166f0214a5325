/*
 * Keeps the coin balance in PlayerPrefs under "Coins"; every write saves it and raises
 * OnCountChanged, and IsEnoughToBuy compares it against a panel's price.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinManager
{
    public static System.Action OnCountChanged;
    public static int Count 
    {
        get => PlayerPrefs.GetInt("Coins", 0);
        set
        {
            PlayerPrefs.SetInt("Coins", value);
            OnCountChanged?.Invoke();
        }
    }

    public static bool IsEnoughToBuy(BallPanel ballPanel)
    {
        return (Count - ballPanel.PricePanel.Price) >= 0;
    }
}
