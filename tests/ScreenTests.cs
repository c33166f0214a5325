/*
 * Screen-level tests, each starting one or more Game launches and checking what the Main Screen
 * and its windows do. They cover toy customization sliders, settings and their saved state,
 * rating, privacy consent and its download fallback, the promotion banner, channel-specific
 * buttons and host calls, localization, the loading and scene-switching flow, the tutorial,
 * toasts, the customization locker and iOS-only objects. Several tests keep a launch without using
 * and call Relaunch, which disposes it and starts again with the same PlayerPrefs to check what
 * was saved. The expected host calls and URLs are read back from Game.Output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void EachSliderReachesItsToy()
    {
        using var game = new Game();
        game.Tap("ShopBtn");
        game.Tap("customizationTab");
        Assert.NotNull(GameObject.Find("Toys/Ball"));
        game.Tap("CustomBtn");
        Assert.True(Game.Open("Canvas/CustomizationWindow"));
        // Each slider's value becomes the hue of its target in the asserts below. The third slider
        // instead picks a grid texture by number, so 2 gives CustomGrid2.
        game.Run("slide BallSliders0 0.5");
        game.Run("slide BallSliders1 0.25");
        game.Run("slide BallSliders2 2");
        Assert.Equal(Color.HSVToRGB(0.5f, 0.7f, 1), Game.Get<MeshRenderer>("Toys/Ball").material.color);
        Assert.Equal(Color.HSVToRGB(0.25f, 0.7f, 1), Ball.BubbleTargetColor);
        // The grid texture comes from the third ball slider, as the expected name CustomGrid2
        // shows.
        Assert.Equal("CustomGrid2", Game.Get<MeshRenderer>("Toys/Ball/Grid").material.mainTexture.name);

        game.Tap("CustomPhysic");
        Assert.NotNull(GameObject.Find("Toys/PhysicsBall"));
        // Switching to the physics ball removes the ball sliders, so only the toy that is shown
        // has its own sliders.
        Assert.Null(GameObject.Find("BallSliders0"));
        game.Run("slide PhysicsSliders1 3");
        game.Run("slide PhysicsSliders0 0.5");
        game.Run("slide PhysicsSliders2 0.2");
        Material cloth = Game.Get<SkinnedMeshRenderer>("Toys/PhysicsBall").sharedMaterial;
        // PhysicsSliders1 set to 3 is expected to choose CustomMat3. The cloth's hue uses
        // saturation 0.6, while the ball's uses 0.7 and the slime's uses 1.
        Assert.Equal("CustomMat3", cloth.name);
        Assert.Equal(Color.HSVToRGB(0.5f, 0.6f, 1), cloth.GetColor("_Layer0Tint"));
        Assert.Equal(0.2f, Game.Get<Cloth>("Toys/PhysicsBall").damping);

        game.Tap("CustomBtn");
        game.Tap("CustomSlime");
        game.Run("slide SlimeSliders0 0.75");
        game.Run("slide SlimeSliders1 5");
        // A radius of 9 is expected to end at ForceRadius_max, so the value is kept within the
        // slider's range. The force value of 5 is kept as given.
        game.Run("slide SlimeSliders2 9");
        Assert.Equal(Color.HSVToRGB(0.75f, 1, 1), Game.Get<MeshRenderer>("Toys/Slime").sharedMaterial.GetColor("_Layer1Tint"));
        Assert.Equal(5, VectorGridCustomization.instance.ExplosiveForce);
        Assert.Equal(VectorGridParameters.ForceRadius_max, VectorGridCustomization.instance.ForceRadius);
    }

    [Fact]
    public void SettingsSwitchSoundsSaveThemAndReachTheHost()
    {
        // Without using, because Relaunch below disposes this launch.
        var game = new Game(Constant.QuDaoType.OPPO);
        game.Tap("SettingsBtn");
        game.Tap("SettingsWindow/Music");
        game.Tap("SettingsWindow/Sound");
        Assert.True(Game.Get<AudioSource>("SoundManager/Music").mute);
        Assert.True(Game.Get<AudioSource>("SoundManager/Sounds").mute);
        Assert.Equal("Off", Game.Get<Image>("SettingsWindow/Music").sprite.name);
        game.Tap("MoreGames");
        game.Tap("PrivacyPolicy");
        // Host calls made on this channel appear in Output as UnityPlayerActivity method lines.
        Assert.Contains("UnityPlayerActivity.jumpGame()", game.Output);
        Assert.Contains("UnityPlayerActivity.clickYS()", game.Output);
        game.Tap("Rate");
        Assert.True(Game.Open("Canvas/RateWindow"));

        using var again = game.Relaunch();
        AudioSource music = Game.Get<AudioSource>("SoundManager/Music");
        // After relaunch, the saved mute setting is applied while music still plays, so muting
        // silences the source rather than stopping it.
        Assert.True(music.mute && music.isPlaying);
        Assert.Equal("Off", Game.Get<Image>("SettingsWindow/Sound").sprite.name);
        again.Tap("ShopBtn");
        again.Tap("AntistressTab");
        again.Tap("SettingsBtn");
        again.Tap("SettingsWindow/Music");
        Assert.False(music.mute);
        // Unmuting after changing tabs plays the current tab's track, AntistressMusic, so the clip
        // follows the chosen toy.
        Assert.True(music.isPlaying && music.clip.name == "AntistressMusic");
        Assert.Equal("On", Game.Get<Image>("SettingsWindow/Music").sprite.name);
        // Turning music back on saves 0 under the music-disabled key.
        Assert.Equal(0, PlayerPrefs.GetInt(Settings.MusicIsDisable_saveKey));
    }

    [Fact]
    public void HighRatingsThankAndMarkThePlayerRated()
    {
        using var game = new Game();
        RateWindow rate = Object.FindObjectOfType<RateWindow>();
        // Opens the rate window directly rather than waiting for the game to show it.
        rate.Invoke();
        Assert.True(Game.Open("Canvas/RateWindow"));
        game.Tap("Star2");
        Assert.Equal("Resize", Game.Get<Animator>("Canvas/RateWindow").state);
        // Stars are numbered from 0, so tapping Star2 fills three stars.
        Assert.Equal(3, Enumerable.Range(0, 5).Count(i => Game.Get<Image>("Star" + i).sprite.name == "StarFull"));
        game.Wait(1.5f);
        Assert.False(Game.Open("Canvas/ThanksWindow"));
        // Three stars neither thank the player nor mark them as rated, even after 1.5 s.
        Assert.Equal(0, PlayerPrefs.GetInt(RateWindow.PlayerRatedSaveKey));

        game.Tap("Star3");
        game.Wait(1.1f);
        Assert.True(Game.Open("Canvas/ThanksWindow"));
        // Four stars (Star3) open the thanks window within 1.1 s and save 1 under the rated key.
        Assert.Equal(1, PlayerPrefs.GetInt(RateWindow.PlayerRatedSaveKey));
        game.Tap("Later");
        Assert.False(Game.Open("Canvas/RateWindow"));
        rate.Invoke();
        // Once rated, invoking the rate window again no longer shows it.
        Assert.False(Game.Open("Canvas/RateWindow"));
    }

    [Fact]
    public void ThePrivacyPolicyAsksForConsentOnceWithTheDownloadedText()
    {
        // Without using, because Relaunch disposes it.
        var game = new Game();
        // The consent window isn't up yet, so its Agree button refuses the tap.
        Assert.False(Program.Tap("Agree"));
        game.Wait(2.1f);
        Assert.True(Game.Open("Canvas/PrivacyWindow"));
        Assert.StartsWith("Privacy policy.", Game.Text("Scroll/Text"));
        Assert.Null(GameObject.Find("PrivacyWindow/Loading"));
        // With no consent given yet, the window has no close button.
        Assert.Null(GameObject.Find("Main/Close"));
        game.Tap("AdsToggle");
        game.Tap("Agree");
        Assert.False(Game.Open("Canvas/PrivacyWindow"));
        // The ads toggle was switched off before agreeing, so personalized ads are saved as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("PersonalizedAds_SaveKey"));

        using var again = game.Relaunch();
        again.Wait(2.1f);
        Assert.False(Game.Open("Canvas/PrivacyWindow"));
        Assert.NotNull(GameObject.Find("Main/Close"));
        // After a relaunch the window isn't forced open again, it gains a close button, and the
        // toggle shows the saved choice.
        Assert.False(Game.Get<Toggle>("AdsToggle").isOn);
    }

    /// <summary>
    /// The second host is asked when the first has none; with no text anywhere the body shows
    /// empty; a reply without a privacy field counts as none; refusing quits.
    /// </summary>
    [Fact]
    public void ThePrivacyPolicyFallsBackAndRefusalQuits()
    {
        string content = Directory.CreateTempSubdirectory().FullName;
        string second = Path.Combine(content, "game-studio.example", "privacy_text.php", "YOUR_APP_ID");
        Directory.CreateDirectory(second);
        // Only the second host's folder has a reply at first, so the request to the first host
        // gets a 404 that shows in Output.
        File.WriteAllText(Path.Combine(second, "index.json"), "{\"privacy\": \"Second host\"}");
        using (var game = new Game(content: content))
        {
            game.Wait(0.1f);
            Assert.Equal("Second host", Game.Text("Scroll/Text"));
            Assert.Contains("HTTP/1.1 404", game.Output);
        }
        string first = Path.Combine(content, "policy-service.example", "api", "privacy", "YOUR_APP_ID");
        Directory.CreateDirectory(first);
        // The first host now answers, but with JSON lacking a privacy field, and the second host's
        // text is still used.
        File.WriteAllText(Path.Combine(first, "index.json"), "{\"other\": 1}");
        using (var game = new Game(content: content))
        {
            game.Wait(0.1f);
            Assert.Equal("Second host", Game.Text("Scroll/Text"));
            Assert.Null(GameObject.Find("PrivacyWindow/Loading"));
        }
        // An empty content string points the proxy at a closed port, so every download fails.
        using (var game = new Game(content: ""))
        {
            game.Wait(0.1f);
            Assert.NotNull(GameObject.Find("Main/Scroll"));
            Assert.Null(GameObject.Find("PrivacyWindow/Loading"));
            game.Wait(2.1f);
            game.Tap("AgreeToggle");
            game.Tap("Agree");
            Assert.True(Engine.QuitRequested);
            Assert.Equal(0, PlayerPrefs.GetInt("PrivacyAgree_SaveKey"));
        }
    }

    [Fact]
    public void ThePromotionBannerShowsTheServersCaptionAndImageAndOpensWebLinksOnly()
    {
        using (var game = new Game())
        {
            game.Wait(0.1f);
            Assert.Equal("Try our new puzzle game!", Game.Text("Banner/Caption"));
            Image banner = Game.Get<Image>("Promo/Banner");
            Assert.True(banner.enabled && Game.Get<Text>("Promo/AD").enabled);
            Assert.Equal(64, banner.sprite.texture.width);
            Assert.Same(banner.sprite, Game.Get<Image>("LinkWindow/Image").sprite);
            game.Tap("Banner");
            game.Tap("Download");
            Assert.Contains("Application.OpenURL: http://store.example/apps/puzzle", game.Output);
            Assert.False(Game.Open("Canvas/LinkWindow"));
        }
        string content = Directory.CreateTempSubdirectory().FullName;
        string rus = Path.Combine(content, "ads.example", "api", "startscreen", "YOUR_APP_ID", "rus");
        Directory.CreateDirectory(rus);
        // With a Russian device, the banner reply is taken from the rus folder. Its url uses the
        // market scheme and its image address has no file.
        File.WriteAllText(Path.Combine(rus, "index.json"), "{\"caption\": \"Игра\", \"url\": \"market://details\", \"image\": \"http://ads.example/none.png\"}");
        using (var game = new Game(language: SystemLanguage.Russian, content: content))
        {
            game.Wait(0.1f);
            Assert.Equal("Игра", Game.Text("Banner/Caption"));
            game.Tap("Banner");
            game.Tap("Download");
            // The market link is not opened, since only web links reach Application.OpenURL.
            Assert.DoesNotContain("OpenURL", game.Output);
        }
        using (var game = new Game(content: ""))
        {
            game.Wait(1);
            // With no server the banner stays disabled, its caption empty, and taps on it are
            // refused.
            Assert.False(Game.Get<Image>("Promo/Banner").enabled);
            Assert.Equal("", Game.Text("Banner/Caption"));
            Assert.False(Program.Tap("Banner"));
        }
    }

    [Theory]
    [InlineData(Constant.QuDaoType.TEST, "NoticeBtn", "init2|openInsert|changeState")]
    [InlineData(Constant.QuDaoType.HUAWEI, "BuyBtn", "changeState")]
    [InlineData(Constant.QuDaoType.OPPO, "MoreGames ExitBtn PrivacyPolicy NoticeBtn Kefu", "init2|openInsert|changeState")]
    [InlineData(Constant.QuDaoType.VIVO, "ExitBtn PrivacyPolicy NoticeBtn Kefu", "init2|openInsert")]
    public void EachChannelShowsItsButtonsAndReachesItsHostCalls(Constant.QuDaoType channel, string shown, string notCalled)
    {
        using var game = new Game(channel);
        game.Wait(0.1f);
        string[] buttons = { "BuyBtn", "MoreGames", "ExitBtn", "PrivacyPolicy", "NoticeBtn", "Kefu" };
        // The visible buttons are compared in the fixed order of buttons. An empty shown string
        // would expect none.
        Assert.Equal(shown.Split(' ', System.StringSplitOptions.RemoveEmptyEntries), buttons.Where(b => GameObject.Find(b) != null));
        if (shown.Contains("Kefu")) Assert.Equal("客服QQ：123456789", Game.Text("Kefu/Text"));
        string[] calls = { "init2()", "openInsert(0)", "changeState(1)" };
        foreach (string call in calls)
            Assert.Equal(!System.Text.RegularExpressions.Regex.IsMatch(call, notCalled), game.Output.Contains("UnityPlayerActivity." + call));
        Constant.instance.showLoading(0);
        game.Wait(0.1f);
        // showLoading(0) makes the host call openInsert(4) on exactly one of the tested channels.
        Assert.Equal(channel == Constant.QuDaoType.OPPO, game.Output.Contains("openInsert(4)"));
    }

    [Fact]
    public void LabelsAndSkinNamesFollowTheDeviceLanguage()
    {
        using (var game = new Game(language: SystemLanguage.Russian))
        {
            game.Wait(0.1f);
            Assert.Equal("Настройки", Game.Text("SettingsBtn/Text"));
            Assert.Equal("Классический", Game.Text("Ball0/Name"));
            Assert.Equal("Добавить 100 баблов?", Game.Text("AddCoinsWindow/Question"));
            Assert.Equal("ПОЛИТИКА КОНФИДЕНЦИАЛЬНОСТИ", Game.Text("PrivacyWindow/Title"));
            Assert.Equal("logo_rus", Localizator.GetSpriteValue("title").name);
        }
        using (var game = new Game(language: SystemLanguage.English))
        {
            game.Wait(0.1f);
            Assert.Equal("Settings", Game.Text("SettingsBtn/Text"));
            Assert.Equal("Add 100 Bubbles?", Game.Text("AddCoinsWindow/Question"));
        }
        using (var game = new Game(language: SystemLanguage.Chinese))
        {
            game.Wait(0.1f);
            Assert.Equal("设置", Game.Text("SettingsBtn/Text"));
            Assert.Equal("经典红色", Game.Text("Ball0/Name"));
            Assert.Equal("PRIVACY POLICY", Game.Text("PrivacyWindow/Title"));
            Assert.Equal("logo_eng", Localizator.GetSpriteValue("title").name);
            Assert.Equal("", Localizator.GetTextValue("missing"));
            Assert.Null(Localizator.GetSpriteValue("missing"));
        }
    }

    [Fact]
    public void LoadingOpensMainScreenAndShowLoadingLaysTheOverlay()
    {
        // Scene 0 is the Loading scene, which hands over to Main Screen by itself.
        using var game = new Game(scene: 0);
        game.Wait(0.9f);
        // Loading is still shown about 0.9 s in, and Main Screen is active by about 1.1 s.
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        game.Wait(0.2f);
        Assert.Equal("Main Screen", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("TopPanelMenu/CoinsPanel"));

        Constant.instance.showLoading(0);
        RectTransform overlay = Game.Get<RectTransform>("Canvas/ironLoading(Clone)");
        // The overlay is stretched to the canvas edges, with zero offsets.
        Assert.True(overlay.offsetMin.x == 0 && overlay.offsetMax.y == 0);
        game.Wait(1.4f);
        Assert.Equal("Main Screen", SceneManager.GetActiveScene().name);
        game.Wait(0.2f);
        // showLoading(0) keeps Main Screen for at least 1.4 s, then switches to the Loading scene
        // by 1.6 s.
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSceneSwitcherCyclesWithNoButtonOnTheLastScene()
    {
        using var game = new Game(scene: 0);
        // Replaces the registered scenes with four empty ones, so only the switcher's behaviour is
        // under test.
        Engine.Scenes.Clear();
        for (int i = 0; i < 4; i++)
            Engine.Scenes.Add(("Scene" + i, () => { }));
        Engine.Load(() =>
        {
            var canvas = new GameObject("Canvas");
            new GameObject("Button", typeof(Button)).transform.SetParent(canvas.transform);
            // The canvas is registered as an asset, and the switcher is given it through its
            // private Canvas field. The canvas then appears instantiated as Canvas(Clone).
            Engine.Asset(canvas);
            Game.Set(new GameObject("Switcher", typeof(SceneSwitcherTest)).GetComponent<SceneSwitcherTest>(), "Canvas", canvas);
        });
        game.Wait(0.1f);
        for (int i = 1; i < 4; i++)
        {
            // Each tap on the button advances one build index: 1, 2, then 3.
            game.Tap("Canvas(Clone)/Button");
            Assert.Equal(i, SceneManager.GetActiveScene().buildIndex);
        }
        // On the last scene the switcher shows no canvas, so no button can be tapped.
        Assert.Null(GameObject.Find("Canvas(Clone)"));
        Object.FindObjectOfType<SceneSwitcherTest>().NextScene();
        // Calling NextScene on the last scene wraps to index 0, where the button returns.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("Canvas(Clone)/Button"));
    }

    [Fact]
    public void TheTutorialHidesAfterTheFirstTouchForGood()
    {
        // Without using, because Relaunch disposes it.
        var game = new Game();
        game.Down();
        game.Wait(1.4f);
        // The tutorial stays for at least 1.4 s after the first touch and is gone by 1.6 s.
        Assert.NotNull(GameObject.Find("Canvas/Tutor"));
        game.Wait(0.2f);
        Assert.Null(GameObject.Find("Canvas/Tutor"));
        using var again = game.Relaunch();
        again.Wait(0.1f);
        // The hidden state is kept across a relaunch, so the tutorial never returns once
        // dismissed.
        Assert.Null(GameObject.Find("Canvas/Tutor"));
    }

    [Fact]
    public void AToastReachesTheHostWithItsText()
    {
        using var game = new Game();
        Engine.Load(() => new GameObject("Toast", typeof(ToastMessageScript)));
        game.Wait(0.1f);
        Object.FindObjectOfType<ToastMessageScript>().showToastOnUiThread("Hello");
        // The toast reaches the host as Android calls to makeText with the activity, the text and
        // duration 0, followed by show.
        Assert.Contains("Android: android.widget.Toast.makeText(com.unity3d.player.UnityPlayerActivity, Hello, 0)", game.Output);
        Assert.Contains("Android: android.widget.Toast.show()", game.Output);
    }

    [Fact]
    public void ASoundButtonTheCustomizationLockerAndTheIOSPreferences()
    {
        using (var game = new Game())
        {
            game.Tap("EnergyPanel");
            Assert.Equal("Click", Game.Get<AudioSource>("SoundManager/Sounds").clip.name);
            CustomizationLocker.UnlockStep();
            CustomizationLocker.UnlockStep();
            // Each UnlockStep call adds one to the saved unlock count, so two calls save 2.
            Assert.Equal(2, PlayerPrefs.GetInt(CustomizationLocker.UnlockCustom_SaveKey));
            Object.FindObjectOfType<CustomizationLocker>().OnClick();
            // Clicking the locker then opens the customization window.
            Assert.NotNull(GameObject.Find("Canvas/CustomizationWindow"));
        }
        foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
            using (var game = new Game(platform: platform))
            {
                GameObject off = null, on = null;
                Engine.Load(() =>
                {
                    off = new GameObject("Off");
                    on = new GameObject("On");
                    on.SetActive(false);
                    var prefs = new GameObject("IOSPreferences", typeof(IOSPreferences)).GetComponent<IOSPreferences>();
                    Game.Set(Game.Set(prefs, "DisableGameObjects", new[] { off }), "EnableGameObjects", new[] { on });
                });
                // Only on iPhone are the listed objects swapped, with off deactivated and on
                // activated. On Android both keep their starting states.
                Assert.Equal(platform == RuntimePlatform.IPhonePlayer, !off.activeSelf && on.activeSelf);
            }
    }
}
