/*
 * Hides its object on Start, then shows it again only when the curqudao key has a rule matching
 * Constant's configured channel. Unlisted keys stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyShow : MonoBehaviour
{
    public string curqudao;
    void Start()
    {
        gameObject.SetActive(false);
        switch (curqudao) {
            // "libao" shows only on HUAWEI, and "moregame" only on OPPO.
            case "libao":
                if (Constant.instance.qudao == Constant.QuDaoType.HUAWEI) {
                    gameObject.SetActive(true);
                }
                break;
            case "moregame":
                if (Constant.instance.qudao == Constant.QuDaoType.OPPO) {
                    gameObject.SetActive(true);
                }
                break;
            case "close":
                // The empty branch keeps the object hidden on HUAWEI and TEST, so it shows on OPPO
                // and VIVO. "yinsi" uses the same rule, and "gonggao" hides only on HUAWEI.
                if(Constant.instance.qudao == Constant.QuDaoType.HUAWEI  ||
                   Constant.instance.qudao == Constant.QuDaoType.TEST) {
                }
                else {
                    gameObject.SetActive(true);
                }
                break;
            case "yinsi":
                if (Constant.instance.qudao == Constant.QuDaoType.HUAWEI ||
                   Constant.instance.qudao == Constant.QuDaoType.TEST) {
                }
                else {
                    gameObject.SetActive(true); 
                }
                break;
            case "gonggao":
                if (Constant.instance.qudao == Constant.QuDaoType.HUAWEI) {
                }
                else {
                    gameObject.SetActive(true);
                }
                break;
            case "kefu":
                // VIVO and OPPO both show the object and write the same fixed text into the first
                // child Text. Other channels leave it hidden.
                if (Constant.instance.qudao == Constant.QuDaoType.VIVO) {
                    gameObject.SetActive(true);
                    gameObject.GetComponentInChildren<Text>().text = "客服QQ：123456789";
                }

                if (Constant.instance.qudao == Constant.QuDaoType.OPPO) {
                    gameObject.SetActive(true);
                    gameObject.GetComponentInChildren<Text>().text = "客服QQ：123456789";
                }
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
