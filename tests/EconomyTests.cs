/*
 * Drives whole game sessions to check the economy: coins earned by dragging on a toy, energy spent
 * by touch and given back by a timer, by time away or by a video, purchases, the shop's skins and
 * lock rules, and the touch bonus levels. Each test opens a Game, feeds it touches and taps on
 * objects found by name or path, moves time on with Wait or Engine.RunFrame, and reads results
 * through Game's static accessors, PlayerPrefs and the captured Output. Disposing a Game ends the
 * session, after which its saved values can be read from PlayerPrefs, and a Game made with
 * freshPrefs false starts from them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    [Fact]
    public void DraggingOnAToyEarnsCoinsThatFlyToTheIconAndTheBonusShortensTheInterval()
    {
        using var game = new Game();
        CoinSpawner spawner = UnityEngine.Object.FindObjectOfType<CoinSpawner>();
        int reached = 0;
        spawner.OnCoinReachedTarget.AddListener(() => reached++);
        Transform icon = GameObject.FindGameObjectWithTag("BubbleIcon").transform;
        // Holds the largest icon scale seen during the strokes; it starts at 1, so only growth
        // beyond the resting scale counts.
        float pulse = 1;
        // The touch's x position, carried from stroke to stroke so that each stroke starts where
        // the last one ended.
        float at = 400;
        void Stroke(float x, float seconds)
        {
            // Both from and i are floats; there are seconds × 60 frames, and i runs from 1, so the
            // first frame already steps off from and the last lands exactly on x. For example,
            // Stroke(700, 1.5f) from 400 makes 90 moves of 300 / 90 ≈ 3.33 pixels each.
            for (float from = at, i = 1; i <= seconds * 60; i++)
            {
                at = from + (x - from) * i / (seconds * 60);
                game.Run("move " + at + " 960");
                game.Wait(1 / 60f);
                pulse = Math.Max(pulse, icon.localScale.x);
            }
        }
        game.Down(400);
        Stroke(700, 1.5f);
        Stroke(400, 2);
        // After 3.5 seconds of dragging, Coins counts three while the arrival event has fired only
        // twice, so the count does not wait for every coin to land.
        Assert.Equal(3, Game.Coins);
        Assert.Equal(2, reached);
        // The icon swells to 1.5 times its size as coins arrive, compared to two decimal places.
        Assert.Equal(1.5f, pulse, 2);

        Stroke(700, 2);
        // After 5.5 seconds of dragging in all, the multiplier panel shows x2.
        Assert.Equal("x2", Game.Text("Canvas/TopPanelMenu/Multiplier/Value"));
        int before = Game.Coins;
        Stroke(400, 1);
        Stroke(700, 1);
        // Two more seconds at x2 give four or five coins; the range allows for where the coin
        // interval falls against the frames.
        Assert.InRange(Game.Coins, before + 4, before + 5);

        game.Run("up");
        // The short wait lets coins still in flight land before the count is read.
        game.Wait(0.2f);
        before = Game.Coins;
        game.Wait(2);
        Assert.Equal(before, Game.Coins);
        // Two idle seconds after release earn nothing, and CoinManager.Count agrees with the shown
        // coin total.
        Assert.Equal(before, CoinManager.Count);
    }

    [Fact]
    public void TenSecondsOfTouchEmptyTheEnergyAndTheTimerGivesItBack()
    {
        using var game = new Game();
        game.Down();
        // A full bar of 10 drains at one per second of touch, so 10.1 seconds empties it and opens
        // the ads window.
        game.Wait(10.1f);
        Assert.Equal(0, Game.Energy);
        Assert.True(Game.Open("Canvas/ADSWindow"));
        Assert.Equal(0, Game.Get<Image>("Canvas/TopPanelMenu/EnergyPanel/Bar").fillAmount);
        game.Run("up");
        game.Tap("Canvas/ADSWindow/No");
        game.Wait(1);
        // The timer counts down to a full bar: after 1 second of the 10-minute refill it shows
        // 9:xx, and after 61 seconds one energy is back and it shows 8:xx.
        Assert.Matches(@"^9:\d\d$", Game.Text("Canvas/TopPanelMenu/EnergyPanel/Timer"));
        game.Wait(60);
        Assert.Equal(1, Game.Energy);
        Assert.Matches(@"^8:\d\d$", Game.Text("Canvas/TopPanelMenu/EnergyPanel/Timer"));
    }

    /// <summary>
    /// Time away pays one energy for each whole period past the saved countdown; an overrun of
    /// less than a period pays none.
    /// </summary>
    [Theory]
    [InlineData(190, 2)]
    [InlineData(89, 0)]
    public void TimeAwayIsCreditedAtTheNextStart(int secondsAway, int credited)
    {
        var game = new Game();
        game.Down();
        game.Wait(5.1f);
        game.Run("up");
        game.Dispose();
        // The 5.1 seconds of touch spent five of the ten, and Dispose saved the rest.
        Assert.Equal(5, PlayerPrefs.GetInt(Energy.SaveKey_EnergyCount));
        PlayerPrefs.SetInt("SecondsSaveKey", 60);
        DateTime then = DateTime.Now.AddSeconds(-secondsAway);
        // The saved moment is six semicolon-joined fields, from year down to second. With a saved
        // countdown of 60, 190 seconds away leaves 130, two whole 60-second periods, so 2; 89
        // leaves 29, less than a period, so 0.
        PlayerPrefs.SetString("DateTimeSaveKey", string.Join(";", then.Year, then.Month, then.Day, then.Hour, then.Minute, then.Second));
        // freshPrefs false keeps the prefs written above instead of starting clean.
        using var again = new Game(freshPrefs: false);
        Assert.Equal(5 + credited, Game.Energy);
    }

    [Fact]
    public void TheAdsWindowsYesRefillsTheEnergyWithAVideo()
    {
        using var game = new Game();
        game.Down();
        game.Wait(10.1f);
        game.Run("up");
        game.Tap("Canvas/ADSWindow/Yes");
        // The video is asked for through the Android call logged in Output, and the bar goes back
        // to its full 10.
        Assert.Contains("Android: com.unity3d.player.UnityPlayerActivity.openVideo()", game.Output);
        Assert.Equal(10, Game.Energy);
        Assert.False(Game.Open("Canvas/ADSWindow"));
    }

    [Fact]
    public void AVideoAddsAHundredCoins()
    {
        using var game = new Game();
        game.Tap("AddCoinsBtn");
        Assert.True(Game.Open("Canvas/AddCoinsWindow"));
        game.Tap("Canvas/AddCoinsWindow/Yes");
        Assert.Equal(100, Game.Coins);
        Assert.False(Game.Open("Canvas/AddCoinsWindow"));
    }

    [Fact]
    public void APurchaseReachesThePayOfHuaweiOnlyAndOnlyTheHostsReportGrants()
    {
        using (var game = new Game())
        {
            Assert.Null(GameObject.Find("BuyBtn"));
            UnityEngine.Object.FindObjectOfType<MyReward>().lockAllBuy();
            // Without the channel build there is no buy button, and lockAllBuy never reaches the
            // pay call.
            Assert.DoesNotContain("pay", game.Output);
        }
        using var huawei = new Game(Constant.QuDaoType.HUAWEI);
        huawei.Tap("BuyBtn");
        huawei.Wait(1);
        Assert.Contains("Android: com.unity3d.player.UnityPlayerActivity.pay(0)", huawei.Output);
        // Sending the purchase grants nothing; only the buySuccess report adds its 500 coins.
        Assert.Equal(0, Game.Coins);
        UnityEngine.Object.FindObjectOfType<MyReward>().buySuccess();
        Assert.Equal(500, Game.Coins);
    }

    [Fact]
    public void TheShopChangesToysAndSellsSkinsForCoinsOrVideos()
    {
        using var game = new Game();
        AudioSource music = Game.Get<AudioSource>("SoundManager/Music");
        Assert.Equal("PhysicMusic", music.clip.name);
        Assert.False(Game.Child("ShopBtn", "Badge").activeSelf);
        game.Tap("ShopBtn");
        game.Tap("AntistressTab");
        Assert.NotNull(GameObject.Find("Toys/Ball"));
        Assert.Null(GameObject.Find("Toys/PhysicsBall"));
        Assert.Equal("AntistressMusic", music.clip.name);

        game.Tap("Physic1");
        // Too few coins show a tip and the skin stays locked.
        Assert.Contains("showTip(金币不足)", game.Output);
        Assert.True(Game.Get<BallPanel>("Physic1").IsLocked);

        game.Tap("AddCoinsBtn");
        game.Tap("Canvas/AddCoinsWindow/Yes");
        // The 100 coins from the video make a skin affordable, which lights the badges on the shop
        // button and the physic tab.
        Assert.True(Game.Child("ShopBtn", "Badge").activeSelf);
        Assert.True(Game.Child("PhysicTab", "Badge").activeSelf);
        game.Tap("Physic1");
        // The first tap on a locked, affordable skin buys it for 20 coins (100 to 80) and saves
        // the unlock.
        Assert.Equal(80, Game.Coins);
        Assert.False(Game.Get<BallPanel>("Physic1").IsLocked);
        Assert.Null(GameObject.Find("Physic1/Price"));
        Assert.Equal(1, PlayerPrefs.GetInt("isLock_SaveKeyphysicsBall1"));
        game.Tap("Physic1");
        // A second tap on an owned skin costs nothing; it puts the skin on the toy and closes the
        // shop.
        Assert.Equal(80, Game.Coins);
        Assert.Equal("Physic1", PhysicsBallCustomization.instance.GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);
        Assert.False(Game.Open("Canvas/ShopWindow"));

        game.Tap("ShopBtn");
        game.Tap("Ball2");
        // A video-priced skin unlocks through openVideo without spending coins.
        Assert.Contains("openVideo()", game.Output);
        Assert.False(Game.Get<BallPanel>("Ball2").IsLocked);
        game.Tap("Ball2");
        Assert.True(Game.Get<BallPanel>("Ball2").choosen);
        Assert.Equal(Color.HSVToRGB(0.2f, 0.7f, 1), Game.Get<MeshRenderer>("Toys/Ball").material.color);

        game.Tap("ShopBtn");
        game.Tap("Ball3");
        game.Tap("Ball1");
        Assert.Equal(0, Game.Coins);
        // Ball3 and Ball1 together spend the remaining 80 coins, and with nothing left to buy the
        // shop badge goes off.
        Assert.False(Game.Child("ShopBtn", "Badge").activeSelf);
    }

    /// <summary>
    /// Index 0 of each category is always open; a missing key is locked and any other value than
    /// 0 is open. A price tag the player can't afford is half transparent, an exact price is enough.
    /// </summary>
    [Fact]
    public void LockRulesAndPrices()
    {
        using var game = new Game();
        // Index 0 of a category is saved as open from the first start.
        Assert.Equal(1, PlayerPrefs.GetInt("isLock_SaveKeyslime0"));
        BallPanel slime3 = Game.Get<BallPanel>("Slime3"), slime4 = Game.Get<BallPanel>("Slime4");
        Assert.True(slime3.IsLocked && slime4.IsLocked);
        // A locked panel is greyed, and its choice image shows the lock sprite.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), slime3.MainImage.color);
        Assert.Equal("lock", slime4.Choosen.sprite.name);
        Assert.Equal(0.5f, Game.Get<CanvasGroup>("Slime3/Price").alpha);

        CoinPanel.instance.AddCoins(59);
        Assert.False(CoinManager.IsEnoughToBuy(slime3));
        CoinPanel.instance.AddCoins(1);
        // 59 coins are not enough and 60 are, so an exact price is enough.
        Assert.True(CoinManager.IsEnoughToBuy(slime3));
        // The price tags' transparency follows coins only after this explicit refresh.
        BallsManager.instance.ContentIsLockUpdateUI();
        Assert.Equal(1, Game.Get<CanvasGroup>("Slime3/Price").alpha);
        slime3.PricePanel.Alpha = 1.5f;
        // The price tag's alpha is clamped, so 1.5 is kept as 1.
        Assert.Equal(1, Game.Get<CanvasGroup>("Slime3/Price").alpha);

        PlayerPrefs.SetInt("isLock_SaveKeyslime4", 2);
        game.Tap("ShopBtn");
        game.Tap("Slime4");
        Assert.Equal("Slime4", VectorGridCustomization.instance.GetComponent<MeshRenderer>().sharedMaterial.name);
        // A saved value of 2 counts as open, so the tap chooses the skin with no charge and the
        // coins stay at 60.
        Assert.Equal(60, Game.Coins);
    }

    /// <summary>
    /// Each filled bar raises the next level once; after the last the bar stays full and nothing
    /// more is raised; a reset starts again from the first level.
    /// </summary>
    [Fact]
    public void BonusLevelsFillInTurnAndReset()
    {
        using var game = new Game();
        TouchBonusMultiplier bonus = UnityEngine.Object.FindObjectOfType<TouchBonusMultiplier>();
        var reached = new System.Collections.Generic.List<string>();
        bonus.OnProgressLineFilled.AddListener(b => reached.Add(b.Name));
        Image line = Game.Get<Image>("Multiplier/ProgressLine");
        bonus.RaiseBonus();
        // 5.1 seconds fill the first bar, raising x2 and fading the panel in.
        game.Wait(5.1f);
        Assert.Equal(new[] { "x2" }, reached);
        Assert.Equal(1, Game.Get<CanvasGroup>("Canvas/TopPanelMenu/Multiplier").alpha);
        game.Wait(30);
        // Thirty more seconds fill x3 and x4; after the last level the bar stays full and raises
        // nothing more.
        Assert.Equal(new[] { "x2", "x3", "x4" }, reached);
        Assert.Equal(1, line.fillAmount);
        bonus.ResetBonus();
        Assert.Equal(0, line.fillAmount);
        game.Wait(1);
        // The reset empties the bar at once, and within a second the panel fades out.
        Assert.Equal(0, Game.Get<CanvasGroup>("Canvas/TopPanelMenu/Multiplier").alpha);
        bonus.RaiseBonus();
        // At 90 frames a second the panel's scale arrives a frame before its alpha.
        for (int frame = 0; frame < 460; frame++) Engine.RunFrame(1 / 90f);
        // 460 frames of 1/90 second make about 5.11 seconds, just over the 5 seconds the first
        // level needs, so exactly x2 is raised again.
        Assert.Equal("x2", reached.Last());
        Assert.Equal(1, Game.Get<CanvasGroup>("Canvas/TopPanelMenu/Multiplier").alpha);
        Assert.True(Vector3.one == Game.Get<CanvasGroup>("Canvas/TopPanelMenu/Multiplier").transform.localScale);
    }
}
