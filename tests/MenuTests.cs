/*
 * Drives the game's menus and services through `Game` actions, then checks singletons, saved prefs
 * and replies from a backend server run in this process. The static constructor runs once, before
 * any test in the class. It picks a free loopback port, starts `BackendServer` on it and publishes
 * the URL in `NINJA_BACKEND_URL`. Backend replies arrive on other threads, so `RunUntil` keeps
 * stepping frames until a condition holds or ten seconds pass. The tests share PlayerPrefs, the
 * persistent data folder and singletons such as `UserCollection.Instance`, so several set or
 * delete the keys they depend on before or after use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Area730.Notifications;
using GooglePlayGames;
using NinjaBackend;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// Issues 12 and 6: menus and services (jobs 1, 20-30), StoreManager through the IAP stand-in, AWSManager through the
// backend stand-in (started here in-process on a free port).
public class MenuTests
{
    static MenuTests()
    {
        // Binding port 0 makes the OS choose an unused port. The listener is stopped right after
        // its port is read, so `BackendServer` can bind the same port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        // The server is started before the URL is published, so anything that reads
        // `NINJA_BACKEND_URL` finds a listening server.
        new BackendServer().Start(url);
        Environment.SetEnvironmentVariable("NINJA_BACKEND_URL", url);
    }

    /// <summary>
    /// Both properties read the singleton on every access. After a test replaces
    /// `UserCollection.Instance` and calls `Init`, `Wallet` sees the new collection.
    /// </summary>
    static UIGameplayController Ui { get { return UIGameplayController.Instance; } }
    static UserCollection Wallet { get { return UserCollection.Instance; } }

    // frames go on while the backend answers on its own threads
    static bool RunUntil(Func<bool> done)
    {
        // The loop checks `done` before each frame and gives up after 10000 ms. The final `done()`
        // call lets a condition met during the last frame still count. A false result means a
        // timeout, which callers pass straight to `Assert.True`.
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 10000)
        {
            EngineLoop.Step();
            // The short sleep gives the backend's threads time to answer between frames.
            Thread.Sleep(2);
        }
        return done();
    }

    /// <summary>
    /// Reads the prefs file on disk rather than the in-memory values, so a JSON fragment match such
    /// as "\"lastCostumeUsedId\":\"Hood\"" proves the value was written to disk.
    /// </summary>
    static string SavedPrefs { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")); } }

    /// <summary>
    /// Returns the first loaded object of type `T`, or null when there is none; `DebugToolsAct`
    /// relies on that null.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    /// <summary>
    /// Sends the enum name of the key, so `KeyCode.E` becomes "E".
    /// </summary>
    static void Key(KeyCode k) { Game.Do("key", k.ToString()); }

    static void BreakParchment()
    {
        // The `for` initializer reads `HitsToBreak` once, so the parchment gets exactly as many
        // clicks as it needed when it was shown, 4 to 9 per the lottery test. The 3-second wait
        // then lets the reveal finish before the reward is checked.
        for (int hits = ParchmentAnimation.Instance.HitsToBreak; hits > 0; hits--)
        {
            Game.Do("click", "Parchment");
        }
        Game.Do("wait", "3");
    }

    /// <summary>
    /// Without `TutoDone` the loader scene opens the mission scene in tutorial mode. With
    /// `TutoDone` set to 1, the same loader opens the seamless scene on the before-game screen.
    /// </summary>
    [Fact]
    public void StartGoesToTheTutorialOnceThenToTheEndlessRun()
    {
        PlayerPrefs.DeleteKey("TutoDone");
        Game.Load(GameStart.LoaderScene);
        Assert.Equal("Gameplay_Mission", Application.loadedLevelName);
        Assert.True(GameConstants.InTutorial);
        Assert.Equal((int)PanelName.TutorialEndScreen, Ui.CurrentlyDisplayedScreen);

        PlayerPrefs.SetInt("TutoDone", 1);
        Game.Load(GameStart.LoaderScene);
        Assert.Equal("Gameplay_Seamless", Application.loadedLevelName);
        Assert.False(GameConstants.InTutorial);
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);
    }

    [Fact]
    public void LotteryParchmentGivesALockedCostumeThatIsThenEquipped()
    {
        // Starting with 600 orbs and keeping 100 after the purchase shows the parchment took 500.
        Game.Endless(600);
        Game.Do("click", "Lottery");
        Game.Do("click", "BuyParchment");
        Assert.Equal(100, Wallet.CurrentMoney);
        Assert.InRange(ParchmentAnimation.Instance.HitsToBreak, 4, 9);

        BreakParchment();
        // `Single` throws unless exactly one unlocked costume other than "Shino" exists. This also
        // proves the parchment unlocked exactly one costume.
        CharacterCostume won = PanelLottery.Instance.costumePanel.costumes.Select(c => c.linkedCostume).Single(c => c.IsUnlocked && c.ItemUniqueId != "Shino");
        Game.Do("click", "EquipReward");
        Assert.Same(won, PlayerControl.Instance.m_Costume);
        Assert.Equal(won.ItemUniqueId, PlayerPrefs.GetString("lastCostumeUsedId"));
    }

    [Fact]
    public void LotteryParchmentOfANewColourShowsTheCostumeInIt()
    {
        Game.Endless();
        CarouselCharacterCostume kunoichi = PanelLottery.Instance.costumePanel.costumes[2];
        Material colour = Kit.BlankMaterial();
        // Two materials are added to the third carousel costume's colour schemes; `colour` is the
        // second one.
        kunoichi.linkedCostume.m_AvailableColorSchemes.AddRange(new[] { Kit.BlankMaterial(), colour });
        Game.Do("click", "Lottery");
        // The reward id is the colour-scheme prefix with 1 appended. The assertion below expects
        // the parchment's costume to wear `colour`.
        PanelLottery.Instance.ShowParchment(new Reward(new UnlockableInCollection(kunoichi.linkedCostume.GetColorSchemePrefix() + 1)));
        BreakParchment();
        Assert.Same(colour, kunoichi.uiCostume.GetComponentInChildren<MeshRenderer>().material);
    }

    [Fact]
    public void ParchmentCostsItsPriceAndSellsOnlyLockedCostumes()
    {
        // With one orb less than the price, the purchase charges nothing and opens the orb packs
        // screen instead.
        Game.Endless(GameConstants.ParchmentPrice - 1);
        Game.Do("click", "Lottery");
        Game.Do("click", "BuyParchment");
        Assert.Equal(GameConstants.ParchmentPrice - 1, Wallet.CurrentMoney);
        Assert.Equal((int)PanelName.BuyOrbs, Ui.CurrentlyDisplayedScreen);

        // none left: sold out, and a try says so
        foreach (string id in Content.Costumes)
        {
            // Costume ids are lowercased before they are added. Adding every costume leaves
            // nothing to sell.
            Wallet.AddItemToCollection(id.ToLower());
        }
        // The extra orb brings the wallet up to the price exactly. The refusal that follows is
        // therefore about stock, not money, and the wallet stays at the price.
        Wallet.AddMoney(1);
        Game.Do("click", "Back");
        Assert.True(PanelLottery.Instance.SoldOutGO.activeSelf && !PanelLottery.Instance.BuyButtonGO.activeSelf);
        PanelLottery.Instance.TryBuyParchment();
        Assert.Equal(GameConstants.ParchmentPrice, Wallet.CurrentMoney);
        Assert.Equal("NO MORE COSTUME AVAILABLE", FXManager.Instance.feedbackText.text);

        // a parchment of orbs pays them out
        PanelLottery.Instance.ShowParchment(new Reward(300));
        // The 300-orb reward lands on top of the price still in the wallet.
        BreakParchment();
        Assert.Equal(GameConstants.ParchmentPrice + 300, Wallet.CurrentMoney);
    }

    [Fact]
    public void CharacterSelectEquipsAnOwnedCostumeKeptAcrossLaunchesAndSellsNoneUnpaid()
    {
        // Deleting the saved costume starts the run in the default costume; `Next` then moves the
        // carousel to index 1.
        PlayerPrefs.DeleteKey("lastCostumeUsedId");
        Game.Endless();
        Game.Do("click", "Characters");
        Game.Do("click", "Next");
        CharacterCostume hood = PanelCharacterSelect.Instance.CostumesInUI[1].linkedCostume;
        // A locked costume's button shows the store's localized price. Clicking `Equip` without
        // paying neither unlocks nor equips it.
        Assert.Equal(StoreManager.Instance.GetProductLocalizedPrice(hood.ItemRealId), PanelCharacterSelect.Instance.m_BuyEquipButton.text);
        Game.Do("click", "Equip");
        Assert.False(hood.IsUnlocked);
        Assert.NotSame(hood, PlayerControl.Instance.m_Costume);

        // Once the costume is owned, the button switches to the localized `Equip` text and the
        // click equips it and saves its id.
        Wallet.AddItemToCollection(hood.ItemRealId);
        Assert.Equal(LanguageManager.LocalizedText_Equip, PanelCharacterSelect.Instance.m_BuyEquipButton.text);
        Game.Do("click", "Equip");
        Assert.Same(hood, PlayerControl.Instance.m_Costume);
        Assert.Contains("\"lastCostumeUsedId\":\"Hood\"", SavedPrefs);

        // Reloading the scene reads the saved id back, so the equipped costume survives a launch.
        Game.Load("Gameplay_Seamless");
        Assert.Equal("Hood", PlayerControl.Instance.m_Costume.ItemUniqueId);
        Wallet.AddMoney(1); // the last scene's panel no longer listens
    }

    /// <summary>
    /// Prices come from the store only once it is initialized, so this waits for `IsReady` after
    /// opening the orb screen.
    /// </summary>
    static void ShowOrbPacks()
    {
        Game.Do("click", "Orbs");
        Assert.True(RunUntil(() => StoreManager.Instance.IsReady));
    }

    [Fact]
    public void OrbPackShowsTheStorePriceAndABuyStaysUnpaid()
    {
        Game.Endless(10);
        ShowOrbPacks();
        // The second pack button matches index 1 of both the consumable ids and the pack contents.
        Button_BuyOrbPack pack = Ui.m_Screens[(int)PanelName.BuyOrbs].GetComponentsInChildren<Button_BuyOrbPack>()[1];
        string price = StoreManager.Instance.GetProductLocalizedPrice(GameConstants.IAP_ConsumableIds[1]);
        Assert.False(string.IsNullOrEmpty(price));
        Assert.Equal(price, pack.BuyText.text);
        Assert.Equal("+" + GameConstants.IAP_OrbPackContent[1], pack.OrbCount.text);

        // Click names count packs from 1: `OrbPack3` in the next test pays
        // `IAP_OrbPackContent[2]`. Here the purchase is not paid, so the wallet keeps its 10 orbs.
        Game.Do("click", "OrbPack2");
        Assert.Equal(10, Wallet.CurrentMoney);
    }

    [Fact]
    public void TestPaidPurchaseAddsThePackOrbs()
    {
        Game.Endless(10);
        ShowOrbPacks();
        // Without this flag the purchase stays unpaid, as in the previous test.
        FakeStore.PayNextPurchase = true; // the test's own payment
        Game.Do("click", "OrbPack3");
        Assert.Equal(10 + GameConstants.IAP_OrbPackContent[2], Wallet.CurrentMoney);
    }

    [Fact]
    public void PromoCodeUnlocksItsCostumeOnce()
    {
        Game.Endless();
        Game.Do("click", "Characters");
        Game.Do("type", "Code", "kunoichi"); // token KUNOICHI -> costume "kunoichi"
        // The code is checked by the backend, so the test waits for the unlock. A successful code
        // then opens the lottery screen with a parchment.
        Assert.True(RunUntil(() => Wallet.IsItemUnlocked("kunoichi")));
        Assert.True(Wallet.HasCodeBeenUsed("kunoichi"));
        Assert.Equal((int)PanelName.LotteryScreen, Ui.CurrentlyDisplayedScreen);
        BreakParchment();
        Assert.Equal("kunoichi", PanelLottery.Instance.costumePanel.costumeNameText.text);
        Game.Do("click", "Back");

        UserCollection.Instance = null; // a new launch reads the saved collection
        UserCollection.Init();
        PanelCharacterSelect.Instance.TryUnlockCode("kunoichi"); // refused before asking the backend
        Assert.Equal("Error", PanelCharacterSelect.Instance.m_UseACodeField.text);
        // The refused code adds no duplicate: the quantity stays at 1.
        Assert.Equal(1, Wallet.GetItemInCollectionFromId("kunoichi").Quantity);

        // an orb code gives its orbs in a parchment; an unknown one is an error
        Game.Do("wait", "1");
        Game.Do("type", "Code", "orb500");
        Assert.True(RunUntil(() => Wallet.HasCodeBeenUsed("orb500")));
        Game.Do("wait", "1");
        BreakParchment();
        // The wallet holds exactly the code's 500 orbs, so it was empty before.
        Assert.Equal(500, Wallet.CurrentMoney);
        CharacterScoreManager.ValidateTokenResult unknown = null;
        // The callback stores the result; `RunUntil` waits for it to become non-null before
        // checking that the unknown token is an error.
        CharacterScoreManager.Instance.ValidateToken("HELLO", r => unknown = r);
        Assert.True(RunUntil(() => unknown != null));
        Assert.True(unknown.IsError());
    }

    [Fact]
    public void DailyOfferIsCollectedOnce()
    {
        Game.Endless();
        Button_DailyOffer offer = Find<Button_DailyOffer>();
        // The offer's button becomes available once the backend has answered. The pending code is
        // then stored under `pending_completeRewardCode`.
        Assert.True(RunUntil(() => offer.AVAILABLE.activeSelf));
        string code = PlayerPrefs.GetString("pending_completeRewardCode");
        // `DailyOffer_GetRealCode` strips the "daily" prefix and the segment after it, leaving the
        // reward code, as `RewardCodeFormats` shows.
        string reward = GameConstants.DailyOffer_GetRealCode(code);
        Game.Do("click", "DailyOffer");
        Assert.Equal((int)PanelName.LotteryScreen, Ui.CurrentlyDisplayedScreen);
        Assert.True(Wallet.HasDailyOfferBeenConsumed(code));
        BreakParchment();
        // An unlockable reward must be unlocked. Otherwise the wallet, empty before, must hold
        // exactly the reward's orb amount.
        Assert.True(GameConstants.RewardCodeIsUnlockable(reward) ? Wallet.IsItemUnlocked(reward) : Wallet.CurrentMoney == GameConstants.GetRewardOrbAmount(reward));

        // a relaunch asks the backend for the day's offer, not one an earlier day left stored; consumed, it is refused
        PlayerPrefs.SetString("pending_completeRewardCode", "daily_20200101_orb_50");
        // An older stored offer code is planted before the relaunch. The backend's answer must
        // overwrite it with the current code, which was already consumed.
        int money = Wallet.CurrentMoney;
        UserCollection.Instance = null; // a new launch reads the saved collection
        UserCollection.Init();
        Assert.Equal(money, Wallet.CurrentMoney); // the parchment's orbs were saved
        Game.Load("Gameplay_Seamless");
        offer = Find<Button_DailyOffer>();
        Assert.True(RunUntil(() => offer.UNAVAILABLE.activeSelf));
        Assert.Equal(code, PlayerPrefs.GetString("pending_completeRewardCode"));
        Game.Do("click", "DailyOffer");
        // A consumed offer ignores the click: the button stays unavailable and no parchment screen
        // opens.
        Assert.True(offer.UNAVAILABLE.activeSelf);
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);
    }

    /// <summary>
    /// Orb amounts come either from a named pack or from the number after "orb_" or "orbs_", and
    /// any other code gives 0. A daily code needs the prefix plus two more parts to yield its
    /// reward; shorter codes and codes without the prefix give an empty string.
    /// </summary>
    [Fact]
    public void RewardCodeFormats()
    {
        Assert.True(GameConstants.RewardCodeIsUnlockable("Kunoichi"));
        Assert.False(GameConstants.RewardCodeIsUnlockable("orb_500"));
        Assert.Equal(6000, GameConstants.GetRewardOrbAmount("ORB_MEDIUMPACK"));
        Assert.Equal(500, GameConstants.GetRewardOrbAmount("orb_500"));
        Assert.Equal(300, GameConstants.GetRewardOrbAmount("orbs_300"));
        Assert.Equal(0, GameConstants.GetRewardOrbAmount("kunoichi"));
        Assert.Equal("samfi", GameConstants.DailyOffer_GetRealCode("daily_20261210_samfi"));
        Assert.Equal(string.Empty, GameConstants.DailyOffer_GetRealCode("daily_2026"));
        Assert.Equal(string.Empty, GameConstants.DailyOffer_GetRealCode("samfi"));
    }

    [Fact]
    public void SettingsTogglesChangeWhatTheyGovernAndAreKept()
    {
        // Known starting values (sound effects on, the rest off) make each click below flip its
        // setting to the opposite value.
        UserConfig.SetSoundFX(true);
        UserConfig.SetAmbiantSound(false);
        UserConfig.SetGamepadButtons(false);
        UserConfig.SetNotification(false);
        Game.Endless();
        AudioSource music = BackgroundMusicManager.Instance.GetComponent<AudioSource>();
        AudioSource ambient = AmbiantSound.Instance.GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        Game.Do("click", "Settings");
        int language = LanguageManager.CurrentLanguage;
        string signIn = PanelSettingsText("GoogleSignIn");

        Game.Do("click", "Sound");
        Game.Do("click", "Music");
        Game.Do("click", "Gamepad");
        Game.Do("click", "Notifications");
        // Languages cycle through five values, so from 4 one click gives (4 + 1) % 5 = 0.
        Game.Do("click", "Language");
        Assert.False(UserConfig.SoundFX);
        Assert.True(music.isPlaying && ambient.isPlaying);
        Assert.True(UserConfig.GamepadButtons && Find<DEBUG_GamepadWidget>() != null);
        Assert.True(UserConfig.Notifications);
        Assert.Equal((language + 1) % 5, LanguageManager.CurrentLanguage);
        // The sign-in label is localized, so a language change alters its text.
        Assert.NotEqual(signIn, PanelSettingsText("GoogleSignIn"));
        // Toggles are saved as 0 or 1 ints in the prefs file.
        string prefs = SavedPrefs;
        foreach (string kept in new[] { "\"UserConfig_SoundFX\":0", "\"UserConfig_AmbiantSound\":1", "\"UserConfig_GamepadButtons\":1", "\"UserConfig_Notifications\":1" })
        {
            Assert.Contains(kept, prefs);
        }

        // sound effects off: no sound; music off: silence; notifications off: the magic chest schedules none
        SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
        Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
        Game.Do("click", "Music");
        Game.Do("click", "Notifications");
        Assert.False(music.isPlaying || ambient.isPlaying);
        int scheduled = AndroidNotifications.Scheduled.Count;
        // With notifications off, scheduling adds nothing to the list. After the next toggle, the
        // same call adds exactly one entry.
        NotificationManager.ScheduleNotification(LanguageManager.LocalizedText_MagicChestNotificationTicker, LanguageManager.LocalizedText_MagicChestNotificationText, 60);
        Assert.Equal(scheduled, AndroidNotifications.Scheduled.Count);
        Game.Do("click", "Notifications");
        NotificationManager.ScheduleNotification(LanguageManager.LocalizedText_MagicChestNotificationTicker, LanguageManager.LocalizedText_MagicChestNotificationText, 60);
        Assert.Equal(scheduled + 1, AndroidNotifications.Scheduled.Count);

        // Four more clicks complete the five-language cycle and restore the original language. The
        // setters restore the values other tests expect.
        for (int i = 0; i < 4; i++) Game.Do("click", "Language");
        UserConfig.SetSoundFX(true);
        UserConfig.SetAmbiantSound(true);
        UserConfig.SetGamepadButtons(false);
    }

    /// <summary>
    /// Finds the named child of the settings screen and returns the first `Text` below it.
    /// </summary>
    static string PanelSettingsText(string button)
    {
        return Ui.m_Screens[(int)PanelName.InGameSettings].transform.Find(button).GetComponentInChildren<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void RatePromptShowsAfterThreeSessionsAndFiveRuns()
    {
        // Three sessions and five runs do not yet prompt. At six runs the rate screen shows.
        PlayerPrefs.SetInt("NumberOfSessions", 3);
        PlayerPrefs.SetInt("EndlessRunCount", 5);
        PlayerPrefs.DeleteKey("AlreadyRated");
        Game.Endless();
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);

        PlayerPrefs.SetInt("EndlessRunCount", 6);
        Game.Endless();
        Assert.Equal((int)PanelName.Rate, Ui.CurrentlyDisplayedScreen);
        // `Later` dismisses the prompt and it is not asked again on the same day.
        Game.Do("click", "Later");
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);
        Game.Endless();
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);

        // Clearing `AskedRateToday` makes the next run count as a new day. Five stars set
        // `AlreadyRated`, after which no run prompts again.
        UserIntel.Instance.AskedRateToday = false;
        Game.Endless();
        Game.Do("click", "Star5");
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);
        Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
        Game.Endless();
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);
        // Removes the run count so other tests start without it.
        PlayerPrefs.DeleteKey("EndlessRunCount");
    }

    [Fact]
    public void SignInOutAndTheLeaderboardAnswer()
    {
        // The run starts signed in. Each `GoogleSignIn` click flips the state, stores 0 or 1 under
        // `GooglePlayGames_Connection` and swaps the label between the localized connect and
        // disconnect texts.
        Game.Endless();
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Game.Do("click", "Settings");
        Game.Do("click", "GoogleSignIn");
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal(0, PlayerPrefs.GetInt("GooglePlayGames_Connection"));
        Assert.Equal(LanguageManager.LocalizedText_Connexion, PanelSettingsText("GoogleSignIn"));
        Game.Do("click", "GoogleSignIn");
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal(1, PlayerPrefs.GetInt("GooglePlayGames_Connection"));
        Assert.Equal(LanguageManager.LocalizedText_Deconnexion, PanelSettingsText("GoogleSignIn"));

        Game.Do("click", "Back");
        // Skipping the events that existed before the click keeps earlier events from satisfying
        // the check.
        int events = Analytics.Events.Count;
        Game.Do("click", "Leaderboard");
        Assert.Contains(Analytics.Events.Skip(events), e => e.StartsWith("Try Show Leaderboard"));

        PlayGamesPlatform.Instance.SignOut();
        SocialManager.Instance.ShowLeaderboard(); // signed out: signs in
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
    }

    [Fact]
    public void ShareWritesTheRunPicture()
    {
        Game.Endless();
        // The screenshot shows the run's score, so a score of 42 must appear as "42".
        GameManager.Instance.AddScore(42);
        GameManager.Instance.takeScreenShot();
        Assert.Equal("42", ScreenshotManager.Instance.ScoreText.text);
        // Sharing the reward must add exactly one PNG and make the Android `FileProvider` and
        // `startActivity` calls.
        int pictures = Directory.GetFiles(Application.persistentDataPath, "*.png").Length;
        Game.Do("click", "Lottery");
        PanelLottery.Instance.ShowParchment(new Reward(new UnlockableInCollection("wolf")));
        BreakParchment();
        Game.Do("click", "ShareReward");
        Assert.Equal(pictures + 1, Directory.GetFiles(Application.persistentDataPath, "*.png").Length);
        Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("startActivity(android.content.Intent)"));
        Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("androidx.core.content.FileProvider.getUriForFile("));
    }

    [Fact]
    public void AwsTesterKeysReachTheBackend()
    {
        Game.Endless();
        Key(KeyCode.E); // scoreUpdate Ninja 250
        Key(KeyCode.P); // config.json
        // The config is fetched from the backend, so the test waits for it before checking its
        // version.
        Assert.True(RunUntil(() => ConfigManager.Instance.config != null));
        Assert.Equal("1.0.0", ConfigManager.Instance.config.version);
        CharacterScoreManager.GetScoresCharacterResult ninja = null;
        // The score sent by the E key is read back for "Ninja". The misspelled "Ninjaa" gets an
        // error result.
        CharacterScoreManager.Instance.GetScoresCharacter("Ninja", r => ninja = r);
        Assert.True(RunUntil(() => ninja != null));
        Assert.Equal(250, ninja.score);
        CharacterScoreManager.GetScoresCharacterResult unknown = null;
        CharacterScoreManager.Instance.GetScoresCharacter("Ninjaa", r => unknown = r);
        Assert.True(RunUntil(() => unknown != null) && unknown.IsError());
    }

    [Fact]
    public void BackgroundServicesRun()
    {
        Game.Endless();
        // a new launch counts a session; leaving the app adds its time
        int sessions = UserIntel.Instance.SessionCount;
        float spent = UserIntel.Instance.TotalTimeSpent;
        // Clearing the singleton and adding a new `UserIntel` simulates a launch, which counts a
        // session. Losing focus afterwards adds the time spent.
        UserIntel.Instance = null;
        new GameObject("launch").AddComponent<UserIntel>();
        Game.Do("wait", "1");
        EngineLoop.Focus(false);
        Assert.Equal(sessions + 1, UserIntel.Instance.SessionCount);
        Assert.True(UserIntel.Instance.TotalTimeSpent > spent);

        Assert.True(BackgroundMusicManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(AmbiantSound.Instance.GetComponent<AudioSource>().isPlaying);
        FXManager.Instance.ShowOrbBonus(20);
        Assert.Equal("+ 20", FXManager.Instance.OrbBonusText.text);
        Game.Do("click", "Settings");
        // Opening the settings logs a screen event naming the previous and the shown screen.
        Assert.Equal("Show Screen {Previous Screen=BeforeGame, Screen Shown=InGameSettings}", Analytics.Events.Last());

        // frames too slow for 3 s: quality drops
        EngineLoop.FrameTime = 0.1f;
        // At 0.1 s per frame (10 fps), four seconds exceed the 3-second slow-frame limit and the
        // quality drops. Quality 0 turns the sun's shadows off; quality 1 keeps hard shadows.
        Game.Do("wait", "4");
        EngineLoop.FrameTime = 1f / 30f;
        Assert.True(PlayerPrefs.GetInt("Quality") < 2);
        Assert.Equal(PlayerPrefs.GetInt("Quality") == 0 ? LightShadows.None : LightShadows.Hard, ThemeManager.Instance.m_Suns[0].shadows); // the scene's lights
        // back in the app: the saved quality and its frame rate stay
        int quality = PlayerPrefs.GetInt("Quality");
        // Regaining focus keeps the lowered quality and sets the target frame rate to 45.
        EngineLoop.Focus(true);
        Assert.Equal(quality, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(45, Application.targetFrameRate);
    }

    [Fact]
    public void DebugToolsAct()
    {
        // Gamepad mode off keeps the gamepad widget hidden.
        UserConfig.SetGamepadButtons(false);
        Game.Endless();
        // The scene builder is registered with the enforcer set to theme 2. It is then put back to
        // the plain builder so later loads do not force that theme.
        SceneManager.RegisterScene("Gameplay_Seamless", () => { GameplayScene.Build(false); Find<DEBUG_ThemeEnforcer>().Theme = 2; }); // the scene's enforcer set as in the inspector
        Game.Endless();
        SceneManager.RegisterScene("Gameplay_Seamless", () => GameplayScene.Build(false));
        // Theme 2 lights its own sun and darkens sun 0.
        Assert.True(ThemeManager.Instance.m_Suns[2].intensity > 0 && ThemeManager.Instance.m_Suns[0].intensity == 0);
        Assert.Null(Find<DEBUG_GamepadWidget>()); // hidden out of gamepad mode
        DEBUG_GridInformation grid = Find<DEBUG_GridInformation>();
        Game.Do("wait", "0.1");
        // After a short wait, the grid widget shows the player's current case and its type from
        // `MapManager`.
        Assert.StartsWith(PlayerControl.Instance.CurrentGridCase.ToString(), grid.m_BlockGridPosition.text);
        Assert.Equal(MapManager.Instance.GetCaseType(PlayerControl.Instance.CurrentGridCase).ToString(), grid.m_BlockType.text);

        // Old screenshots are deleted first, so exactly one file appears after P.
        Array.ForEach(Directory.GetFiles(Application.persistentDataPath, "Screenshot_*"), File.Delete);
        Key(KeyCode.P);
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "Screenshot_*"));
        Key(KeyCode.Escape);
        Assert.Equal((int)PanelName.TutorialEndScreen, Ui.CurrentlyDisplayedScreen);

        // Retrying from the pause menu returns to the before-game screen with the score reset to
        // 0.
        GameManager.Instance.StartSession();
        Game.Do("click", "Pause");
        Game.Do("click", "Retry");
        Game.Do("wait", "1");
        Assert.Equal((int)PanelName.BeforeGame, Ui.CurrentlyDisplayedScreen);
        Assert.Equal(0, GameManager.Instance.CurrentScore);
    }
}
