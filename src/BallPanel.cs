/*
 * One selectable entry in a ball list. Click handlers pass an index to BallsManager and play a
 * click sound. IsChoosen_UI switches the name sprite, text colour and optional markers between the
 * selected and unselected looks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallPanel : MonoBehaviour
{
    public LockMode LockMode;
    public Image MainImage;
    
    [SerializeField]
    Image NameImg;
    [SerializeField]
    Sprite NameEnableSprt, NameDisableSprt;

    [Space(7)]
    public Text NameTxt;
    [SerializeField]
    Color TextClrEnabled, TextClrDisabled;

    [Header("Опционально")]
    [SerializeField]
    public Image Choosen;
    [SerializeField]
    Image NameImg_second;
    [SerializeField]
    Sprite NameEnableSprt_second, NameDisableSprt_second;

    [HideInInspector]
    public bool choosen, IsLocked;
    public PricePanel PricePanel;



    #region Click
    public void OnClick_ChooseBallCategory(int index){
        BallsManager.instance.ChooseBallCategory(index);
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
    }

    public void OnClick_ChooseBall(int index){
        BallsManager.instance.ChooseBall(index, true, true);
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
    }

    public void OnClick_ChoosePhysicBall(int index)
    {
        BallsManager.instance.ChoosePhysicBall(index, true, true);
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
    }

    public void OnClick_Slime(int index)
    {
        BallsManager.instance.ChooseSlime(index, true, true);
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
    }
    #endregion Click 

    #region UI
    public void IsChoosen_UI(bool enable)
    {
        // choosen records the state whichever optional images are assigned.
        choosen = enable;
        if (enable)
        {
            // NameImg and NameTxt are used without null checks, so they must be assigned. Only
            // Choosen and the second name image may be left empty.
            NameImg.sprite = NameEnableSprt;
            NameTxt.color = TextClrEnabled;

            // Choosen shows only while Constant.ShowVideo is true, even for the selected entry.
            if (Choosen != null)
            {
                Choosen.enabled = true;
                if (!Constant.ShowVideo)
                {
                    Choosen.enabled = false;
                }
            }
            if(NameImg_second != null)
                NameImg_second.sprite = NameEnableSprt_second;
        }
        else
        {
            NameImg.sprite = NameDisableSprt;
            NameTxt.color = TextClrDisabled;

            if (Choosen != null)
            {
                Choosen.enabled = false;
            }
            if(NameImg_second != null)
                NameImg_second.sprite = NameDisableSprt_second;
        }
    }
    #endregion UI
}
