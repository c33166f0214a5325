/*
 * Drives the item selection screen for three categories, tracks which items are unlocked, and
 * offers locked items for coins or a rewarded video. Unlock state lives in PlayerPrefs as one int
 * per item, keyed isLock_SaveKey + category name + index. ContentIsLockUpdateUI redraws every
 * panel from those keys. The Choose methods either apply an unlocked item to the matching
 * customization singleton or send a locked one to MakePurchase, a rewarded video or OpenContent.
 * Every change to CoinManager.Count reruns the affordability checks that raise the
 * OnPlayerHasEnoughCoins events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BallsManager : MonoBehaviour
{
    /// <summary>
    /// Each of these four events receives true when at least one locked, money-priced panel in its
    /// group is affordable, and false otherwise; CheckItemListForAffordablePrices decides this.
    /// </summary>
    public UnityEventBool OnPlayerHasEnoughCoinsForAnyItem;
    public UnityEventBool OnPlayerHasEnoughCoinsForPhysicsItem;
    public UnityEventBool OnPlayerHasEnoughCoinsForBallItem;
    public UnityEventBool OnPlayerHasEnoughCoinsForSlimItem;

    /// <summary>
    /// MakePurchase invokes this with the item's price but does not change CoinManager.Count
    /// itself; CoinPanel.Start subscribes SubtractCoins here, and that is what lowers the balance.
    /// </summary>
    public System.Action<int> OnBallWasBoughtForCoins;
    public UnityEvent OnSailFailedNotEnoughMoney;

    [Serializable] public class UnityEventBallCategory : UnityEvent<Category> { }

    /// <summary>
    /// Raised with the category just before the matching customization singleton switches item, and
    /// only when that singleton is not null.
    /// </summary>
    public UnityEventBallCategory OnChosenBall;

    /// <summary>
    /// Assigned in Awake, so if several BallsManagers exist, the last one to wake is the one stored
    /// here.
    /// </summary>
    public static BallsManager instance;

    /// <summary>
    /// Member order matters: the int values 0, 1 and 2 index Balls and BallCategoryPanels, and they
    /// are what ChooseBallCategory receives as ints.
    /// </summary>
    public enum Category { ball, physicsBall, slime };
    [Space(7)]
    [SerializeField] Window Window;
    [Space(7)]
    [SerializeField] Button CustomBtn;
    [SerializeField] GameObject CustomWindowObj;
    [Space(7)]
    [SerializeField] GameObject[] Balls;
    /// <summary>
    /// Category tabs, indexed by (int)Category; a tab's image copies the sprite of the item last
    /// chosen in that category.
    /// </summary>
    [SerializeField] BallPanel[] BallCategoryPanels;
    [Space(7)]
    [SerializeField] BallPanel[] PhysicBallPanels;
    [SerializeField] BallPanel[] BallPanels;
    [SerializeField] BallPanel[] SlimePanels;
    [Space(7)]
    [SerializeField] Sprite lockSprt;
    [SerializeField] Sprite chooseSprt;
    [SerializeField] Color lockColor;


    /// <summary>
    /// The item that OpenContent remembers for ADSCallBack; before any call these are index 0 and
    /// Category.ball, the enum default.
    /// </summary>
    int adsCallBack_Index;
    Category adsCallBack_Category;

    int interstitialCounter;
    int interstitialShowTarget = 3;
    int ballBtnCounter;
    int ballBtnShowTarget = 2;
    int darkBgIndex = 2;
    /// <summary>
    /// Holds the exact delegate instance that NotificationsInit subscribes, because removing a
    /// newly created lambda would not match it.
    /// </summary>
    Action onCountChanged;

    private void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        // If Start never ran, onCountChanged is null, and removing null leaves the static event
        // unchanged.
        CoinManager.OnCountChanged -= onCountChanged;
    }
    void Start()
    {
        Initialization();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            interstitialCounter++;
        }
    }
    void Initialization()
    {
        // Every root is activated first; ChooseBallCategory(1) at the end switches all of them off
        // again except Balls[1], the physicsBall root.
        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].SetActive(true);
        }
        // close is false, so the window is left as it is; isOpenCheck is false, so item 0 of each
        // category is applied without any lock check.
        ChoosePhysicBall(0, false);
        ChooseBall(0, false);
        ChooseSlime(0, false);
        ChooseBallCategory(1);

        for (int i = 0; i < BallPanels.Length; i++)
        {
            // Panel i takes its name from the localization key "Antistress_" + i; for example,
            // panel 2 reads "Antistress_2".
            BallPanels[i].NameTxt.text = Localizator.GetTextValue("Antistress_" + i);
        }
        for (int i = 0; i < PhysicBallPanels.Length; i++)
        {
            PhysicBallPanels[i].NameTxt.text = Localizator.GetTextValue("Physic_" + i);
        }
        for (int i = 0; i < SlimePanels.Length; i++)
        {
            SlimePanels[i].NameTxt.text = Localizator.GetTextValue("Slime_" + i);
        }

        // This order is required: ContentIsLockUpdateUI assigns each panel's IsLocked, which the
        // affordability checks in NotificationsInit then read.
        ContentIsLockUpdateUI();
        NotificationsInit();
    }

    private void NotificationsInit()
    {
        // The money-locked subsets are filtered once here. IsLocked and the coin count are read
        // again on every check, but LockMode is not.
        var AllItemsOnlyForMoney = PhysicBallPanels
            .Concat(BallPanels)
            .Concat(SlimePanels)
            .Where(p => p.LockMode == LockMode.Money).ToList();
        var BallPanelsOnlyForMoney = BallPanels.Where(b => b.LockMode == LockMode.Money).ToList();
        var PhysicBallPanelsOnlyForMoney = PhysicBallPanels.Where(b => b.LockMode == LockMode.Money).ToList();
        var SlimePanelsOnlyForMoney = SlimePanels.Where(s => s.LockMode == LockMode.Money).ToList();

        Action checkAllNotifications = () =>
        {
            CheckItemListForAffordablePrices(AllItemsOnlyForMoney, this.OnPlayerHasEnoughCoinsForAnyItem);
            CheckItemListForAffordablePrices(BallPanelsOnlyForMoney, this.OnPlayerHasEnoughCoinsForBallItem);
            CheckItemListForAffordablePrices(PhysicBallPanelsOnlyForMoney, this.OnPlayerHasEnoughCoinsForPhysicsItem);
            CheckItemListForAffordablePrices(SlimePanelsOnlyForMoney, this.OnPlayerHasEnoughCoinsForSlimItem);
        };
        // Runs once right away, so listeners get an initial state before any coin change happens.
        checkAllNotifications();
        // The handler is removed again when this manager is destroyed.
        onCountChanged = checkAllNotifications;
        CoinManager.OnCountChanged += onCountChanged;
    }

    /// <summary>
    /// Maps a category to its panel array; any value outside the three members yields null.
    /// </summary>
    private BallPanel[] GetBallPanelsByCategory(Category category) => 
        category switch
        {
            Category.ball => BallPanels,
            Category.physicsBall => PhysicBallPanels,
            Category.slime => SlimePanels,
            _ => null,
        };

    public void ContentIsLockUpdateUI()
    {
        ContentIsLockUpdateUI(Category.ball);
        ContentIsLockUpdateUI(Category.physicsBall);
        ContentIsLockUpdateUI(Category.slime);
    }

    void ContentIsLockUpdateUI(Category category)
    {
        // Item 0 of every category is written as unlocked on each redraw, so this method always
        // draws it unlocked.
        PlayerPrefs.SetInt(isLock_SaveKey + category + "0", 1);
        BallPanel[] BallPanels = GetBallPanelsByCategory(category);
        for (int i = 0; i < BallPanels.Length; i++)
        {
            // A missing key reads as 0, which means locked. For example, category slime with i = 3
            // checks "isLock_SaveKeyslime3".
            if (PlayerPrefs.GetInt(isLock_SaveKey + category + i, 0) == 0)
            {
                BallPanels[i].MainImage.color = lockColor;
                BallPanels[i].IsLocked = true;
                // Ads-locked panels show the lock sprite, which is hidden again when
                // Constant.ShowVideo is false; money-locked panels show their price panel instead.
                if (BallPanels[i].LockMode == LockMode.Ads)
                {
                    BallPanels[i].Choosen.sprite = lockSprt;
                    BallPanels[i].Choosen.SetNativeSize();
                    BallPanels[i].Choosen.enabled = true;
                    if (!Constant.ShowVideo)
                        BallPanels[i].Choosen.enabled = false;
                }
                else if (BallPanels[i].LockMode == LockMode.Money)
                {
                    BallPanels[i].PricePanel.gameObject.SetActive(true);
                    // The price panel drops to half alpha when the balance is below the price; for
                    // example, 40 coins against a price of 50 gives 0.5.
                    if (!CoinManager.IsEnoughToBuy(BallPanels[i]))
                    {
                        BallPanels[i].PricePanel.Alpha = 0.5f;
                    }
                    else
                    {
                        BallPanels[i].PricePanel.Alpha = 1;
                    }
                }
            }
            else
            {
                BallPanels[i].IsLocked = false;
                BallPanels[i].MainImage.color = Color.white;
                BallPanels[i].Choosen.sprite = chooseSprt;
                BallPanels[i].Choosen.SetNativeSize();
                // On unlocked panels, the choose marker is shown only when the panel's choosen
                // field is true.
                BallPanels[i].Choosen.enabled = BallPanels[i].choosen;
                if (BallPanels[i].PricePanel != null)
                {
                    BallPanels[i].PricePanel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// An item never saved reads 0 and counts as closed; the key being checked is also written to
    /// the log.
    /// </summary>
    bool IsContentOpenInPlayerPrefs(int index, Category category)
    {
        Debug.Log(isLock_SaveKey + category + index);
        return PlayerPrefs.GetInt(isLock_SaveKey + category + index, 0) != 0;
    }
    /// <summary>
    /// Only remembers the item; it is unlocked later, when ADSCallBack runs with these stored
    /// values.
    /// </summary>
    void OpenContent(int index, Category category)
    {
        adsCallBack_Index = index;
        adsCallBack_Category = category;
    }

    /// <summary>
    /// Unlocks the item that OpenContent stored and redraws only that category's panels.
    /// </summary>
    public void ADSCallBack()
    {
        PlayerPrefs.SetInt(isLock_SaveKey + adsCallBack_Category + adsCallBack_Index, 1);
        ContentIsLockUpdateUI(adsCallBack_Category);
    }

    #region Buttons
    public void OnClick_Open()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        
        Window.Open();
        ballBtnCounter++;
    }
    public void OnClick_Close()
    {
        SoundManager.instance.PlaySound(SoundManager.ChooseSound.Click);
        Window.Close();
    }
    #endregion

    /// <summary>
    /// Deselects every panel in the given array, selects the one at index, and then redraws lock
    /// visuals for all three categories, whatever array was passed. An index past the array throws
    /// IndexOutOfRangeException after the deselect loop.
    /// </summary>
    void ChangeBallCategoryUI(BallPanel[] BallPanels, int index)
    {
        for (int i = 0; i < BallPanels.Length; i++)
        {
            BallPanels[i].IsChoosen_UI(false);
        }
        BallPanels[index].IsChoosen_UI(true);
        ContentIsLockUpdateUI();
    }

    /// <summary>
    /// Highlights tab index, but the active root is taken from
    /// CustomizationManager.instance.categoryCurrent, so the two can differ. Unlike
    /// ChooseBallCategory, this enables the custom button and window.
    /// </summary>
    public void ChooseBallCategory_Customization(int index)
    {
        ChangeBallCategoryUI(BallCategoryPanels, index);
        ChangeBallCategory((int)CustomizationManager.instance.categoryCurrent);
        CustomizationManager.instance.ChooseCustomBall();
        CustomBtn.interactable = true;
        CustomWindowObj.SetActive(true);
        CustomizationManager.instance.BallBtnChangeAlpha(true);
    }

    /// <summary>
    /// Switches the active root and opens the custom controls, without changing the tab highlight
    /// or the music.
    /// </summary>
    public void ChooseBallCategory_Customization(Category category)
    {
        ChangeBallCategory((int)category);
        CustomBtn.interactable = true;
        CustomWindowObj.SetActive(true);
        CustomizationManager.instance.BallBtnChangeAlpha(true);
    }

    public void ChooseBallCategory(int index)
    {
        ChangeBallCategoryUI(BallCategoryPanels, index);
        ChangeBallCategory(index);

        // The int is compared against Category values: the matching customization singleton
        // reloads its item and that category's music starts. Any other value matches no case.
        switch (index)
        {
            case (int)Category.ball:
                BallCustomization.instance.ChangeBall();
                SoundManager.instance.PlayMusic(SoundManager.ChooseMusic.Antistress);
                break;
            case (int)Category.physicsBall:
                PhysicsBallCustomization.instance.ChangeBall();
                SoundManager.instance.PlayMusic(SoundManager.ChooseMusic.PhysicMusic);
                break;
            case (int)Category.slime:
                VectorGridCustomization.instance.ChangeGrid();
                SoundManager.instance.PlayMusic(SoundManager.ChooseMusic.SlimesMusic);
                break;
        }

        // Plain category selection always ends with the custom button disabled and its window
        // hidden, the reverse of the _Customization overloads.
        CustomBtn.interactable = false;
        CustomWindowObj.SetActive(false);
        CustomizationManager.instance.BallBtnChangeAlpha(false);
    }

    void ChangeBallCategory(int index)
    {
        // Touch stays unlocked only for slimes. Every other category sets UITouch.Lock.
        UITouch.Lock = !(index == (int)Category.slime);
        // Every root is switched off before Balls[index] is switched on, so exactly one stays
        // active; index must be a Category value.
        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].SetActive(false);
        }
        Balls[index].SetActive(true);
    }

    public void ChooseBall(int index, bool close = true, bool isOpenCheck = false)
    {
        // When isOpenCheck is false, the item is applied even if it is locked. When it is true, a
        // locked item goes to purchase, video or OpenContent instead.
        if (!isOpenCheck || IsContentOpenInPlayerPrefs(index, Category.ball))
        {
            // The ball tab takes the chosen item's sprite, so the tab shows the current pick.
            BallCategoryPanels[(int)Category.ball].MainImage.sprite = BallPanels[index].MainImage.sprite;
            if (BallCustomization.instance != null)
            {
                OnChosenBall?.Invoke(Category.ball);
                BallCustomization.instance.ChangeBall(index);
            }

            ChangeBallCategoryUI(BallPanels, index);

            if (close)
                Window.Close();
        }
        else
        {
            // Locked path. GetBallPanelByCategoryAndIndex throws for an index past the array.
            // Panels locked neither by money nor by ads fall through to OpenContent.
            var touchedBallPanel = GetBallPanelByCategoryAndIndex(Category.ball, index);

            if(touchedBallPanel.LockMode == LockMode.Money)
            {
                MakePurchase(Category.ball, index, touchedBallPanel);
            }
            else if (touchedBallPanel.LockMode == LockMode.Ads)
            {
                // Listeners are cleared first, so only the most recently requested item is
                // unlocked when the reward fires; the listener writes the same key a purchase
                // would.
                Constant.instance.videoRewarded.RemoveAllListeners();
                Constant.instance.videoRewarded.AddListener(() =>
                {
                    PlayerPrefs.SetInt(isLock_SaveKey + Category.ball + index, 1);
                    ContentIsLockUpdateUI(Category.ball);
                });
                Constant.instance.openVideo();
            }
            else OpenContent(index, Category.ball);
        }
    }
    public void ChoosePhysicBall(int index, bool close = true, bool isOpenCheck = false)
    {
        // Same flow as ChooseBall, but using PhysicBallPanels, the physicsBall tab and
        // PhysicsBallCustomization.
        if (!isOpenCheck || IsContentOpenInPlayerPrefs(index, Category.physicsBall))
        {
            BallCategoryPanels[(int)Category.physicsBall].MainImage.sprite = PhysicBallPanels[index].MainImage.sprite;
            if (PhysicsBallCustomization.instance != null)
            {
                OnChosenBall?.Invoke(Category.physicsBall);
                PhysicsBallCustomization.instance.ChangeBall(index);
            }

            ChangeBallCategoryUI(PhysicBallPanels, index);

            if (close)
                Window.Close();
        }
        else
        {
            var touchedBallPanel = GetBallPanelByCategoryAndIndex(Category.physicsBall, index);

            if (touchedBallPanel.LockMode == LockMode.Money)
            {
                MakePurchase(Category.physicsBall, index, touchedBallPanel);
            }
            else if (touchedBallPanel.LockMode == LockMode.Ads)
            {
                Constant.instance.videoRewarded.RemoveAllListeners();
                Constant.instance.videoRewarded.AddListener(() =>
                {
                    PlayerPrefs.SetInt(isLock_SaveKey + Category.physicsBall + index, 1);
                    ContentIsLockUpdateUI(Category.physicsBall);
                });
                Constant.instance.openVideo();
            }
            else OpenContent(index, Category.physicsBall);
        }
    }

    public void ChooseSlime(int index, bool close = true, bool isOpenCheck = false)
    {
        // Unlike the other two Choose methods, this fetches the panel before the open check, so an
        // out-of-range index throws even on the unlocked path.
        var touchedBallPanel = GetBallPanelByCategoryAndIndex(Category.slime, index);

        if (!isOpenCheck || IsContentOpenInPlayerPrefs(index, Category.slime))
        {
            BallCategoryPanels[(int)Category.slime].MainImage.sprite = SlimePanels[index].MainImage.sprite;
            if (VectorGridCustomization.instance != null)
            {
                OnChosenBall?.Invoke(Category.slime);
                VectorGridCustomization.instance.ChangeGrid(index);
            }
            ChangeBallCategoryUI(SlimePanels, index);
            if (close)
                Window.Close();
            // This return takes the place of ChooseBall's else; the code below handles only a
            // locked slime.
            return;
        }

        if (touchedBallPanel.LockMode == LockMode.Money)
        {
            MakePurchase(Category.slime, index, touchedBallPanel);
        }
        else if (touchedBallPanel.LockMode == LockMode.Ads)
        {
            Constant.instance.videoRewarded.RemoveAllListeners();
            Constant.instance.videoRewarded.AddListener(() =>
            {
                PlayerPrefs.SetInt(isLock_SaveKey + Category.slime + index, 1);
                ContentIsLockUpdateUI(Category.slime);
            });
            Constant.instance.openVideo();
        }
        else OpenContent(index, Category.slime);
    }

    void MakePurchase(Category category, int index, BallPanel touchedBallPanel)
    {
        // Affordable means Count minus price is at least 0. For example, with 120 coins and a
        // price of 100, the event lets CoinPanel subtract 100, and then the key is written and the
        // category redrawn.
        if(CoinManager.IsEnoughToBuy(touchedBallPanel))
        {
            OnBallWasBoughtForCoins?.Invoke(touchedBallPanel.PricePanel.Price);
            PlayerPrefs.SetInt(isLock_SaveKey + category + index, 1);
            ContentIsLockUpdateUI(category);
        }
        else
        {
            // When there are not enough coins, a tip is shown through Constant and the item stays
            // locked.
            Constant.instance.showTip("金币不足");
        }
    }

    private BallPanel GetBallPanelByCategoryAndIndex(Category category, int index)
    {
        // ElementAt throws ArgumentOutOfRangeException for a bad index, and ToList throws
        // ArgumentNullException if the category maps to null.
        return GetBallPanelsByCategory(category)
            .ToList()
            .ElementAt(index);
    }

    /// <summary>
    /// Reports true at the first panel that is both locked and affordable. An empty list, or one
    /// with nothing affordable, reports false. The callback fires once per call either way.
    /// </summary>
    private void CheckItemListForAffordablePrices(ICollection<BallPanel> ballPanelsList, UnityEventBool unityEventBoolCallBack)
    {
        foreach(var ballPanels in ballPanelsList)
        {
            if(ballPanels.IsLocked && CoinManager.IsEnoughToBuy(ballPanels))
            {
                unityEventBoolCallBack?.Invoke(true);
                return;
            }
        }
        unityEventBoolCallBack?.Invoke(false);
    }

    #region Saving
    /// <summary>
    /// Prefix of every unlock key, used by ContentIsLockUpdateUI, IsContentOpenInPlayerPrefs,
    /// ADSCallBack and the purchase and reward paths; changing it makes all saved unlocks read as
    /// locked.
    /// </summary>
    string isLock_SaveKey = "isLock_SaveKey";
    #endregion
}
