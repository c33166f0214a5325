/*
 * On start it calls Constant's purchase-tracking, interstitial and billing-state calls, which
 * return early unless the configured channel matches.
 */
using UnityEngine;

public class MyReward : MonoBehaviour
{
    public GameObject lockall;

    void Awake() {
        lockall.SetActive(false);
    }

    void Start()
    {
        Constant.instance.budan();
        Constant.instance.openInsert();
        Constant.instance.changeState(1);
    }

    public void buySuccess() {
        // Adds 500 through the scene's coin panel if found, otherwise directly to
        // CoinManager.Count.
        if (GameObject.Find("Canvas/TopPanelMenu/CoinsPanel")) {
            GameObject.Find("Canvas/TopPanelMenu/CoinsPanel").GetComponent<CoinPanel>().AddCoins(500);
        }
        else {
            CoinManager.Count += 500;
        }
    }

    public void lockAllBuy() {
        Constant.instance.pay();
    }

}
