/*
 * Plays endless runs in "Gameplay_Seamless" through `Game` taps, swipes, clicks and waits, then
 * checks score, wallet, stored power-up, player states and screens. `Load` sets the PlayerPrefs a
 * run depends on (difficulties reached and costume) before starting it with a given wallet. Each
 * tap moves the player one case forward from z 1: eleven taps and two right swipes end at (2, 0,
 * 12). `Enter` places a shop section at the player's position. Tests that change saved prefs or
 * long-run progression delete or reset them at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Issue 10: pickups, power-ups, special abilities, level shops and long-run bonuses (jobs 10-13 and 19) in "Gameplay_Seamless".
// The map: START (gate at z4), TELEPORT (magic chest at (2, 12), teleport shop entrance at z15), then EASY sections from z20
// (orb at (0, 21), guard at (-4, 23), chest at (0, 27), power-up at (-3, 28)).
public class PickupTests
{
    /// <summary>
    /// Ordered by difficulty, so `Load(reached: 1)` sets only `Reached_Medium` and deletes the
    /// other two keys.
    /// </summary>
    static readonly string[] Reached = { "Reached_Medium", "Reached_Hard", "Reached_Extreme" };

    // an endless run with its preconditions: the difficulties reached, the costume used (its special ability), the wallet
    static void Load(int money = 0, int reached = 0, string costume = null)
    {
        // Keys below `reached` are set to 1 and the rest are deleted, so no earlier test's value
        // carries over.
        for (int i = 0; i < Reached.Length; i++)
        {
            if (i < reached) PlayerPrefs.SetInt(Reached[i], 1); else PlayerPrefs.DeleteKey(Reached[i]);
        }
        if (costume == null) PlayerPrefs.DeleteKey("lastCostumeUsedId"); else PlayerPrefs.SetString("lastCostumeUsedId", costume);
        Game.Endless(money);
    }

    static void Walk(int taps)
    {
        // Each tap is one forward step, so `Walk(19)` goes from z 1 to z 20.
        for (int i = 0; i < taps; i++) Game.Do("tap");
    }

    // a shop section laid over the player's row: he stands in its entrance
    static void Enter(string section)
    {
        // The section is placed five cases behind the player's row. After `Walk(6)`, with the
        // player at z 7, it is placed at z 2. The wait lets the shop's panel open.
        Object.Instantiate(Resources.Load("SECTIONS/SPECIAL SECTIONS/" + section), GridElement.GetRealWorldPositionFromGridCase(0, 0, (int)Case.z - 5), Quaternion.identity);
        Game.Do("wait", "1.5");
    }

    static Vector3 Case { get { return PlayerControl.CachedGridCase; } }
    static int Screen { get { return UIGameplayController.Instance.CurrentlyDisplayedScreen; } }
    static int Money { get { return UserCollection.Instance.CurrentMoney; } }
    static PowerUp Stored { get { return PowerUpManager.Instance.AvailablePowerUp; } }
    /// <summary>
    /// Section 1 of the first sections is the TELEPORT one. `true` includes inactive children,
    /// since the chest starts hidden.
    /// </summary>
    static Pickable_DailyReward MagicChest { get { return MapManager.Instance.FirstSections[1].GetComponentInChildren<Pickable_DailyReward>(true); } }

    [Fact]
    public void Job10_OrbsAddScoreAndMoneyThenFlyAway_AChestPaysItsOrbs()
    {
        // The 20th step lands on the orb at (0, 21). Of the 11 points, 10 come from the orb, as
        // the score-only pickup below adds 10 more for 21 in all.
        Load();
        Pickable orb = MapManager.Instance.EntireMap[2].GetComponentInChildren<Pickable>();
        Walk(19);
        int score = GameManager.Instance.CurrentScore;
        Game.Do("tap");
        Game.Do("wait", "1");
        Assert.Equal(new Vector3(0, 0, 21), Case);
        Assert.Equal(score + 1 + 10, GameManager.Instance.CurrentScore);
        Assert.Equal(1, Money);
        // Unity's overloaded `==` makes a destroyed object compare equal to null, which shows the
        // orb is gone.
        Assert.True(orb == null);

        // a pickup worth score only still scores
        Pickable scoreOnly = ((GameObject)Object.Instantiate(Resources.Load("PICKABLES/Orb Score"))).GetComponent<Pickable>();
        scoreOnly.MoneyAddedOnPickup = 0;
        scoreOnly.ApplyPickableEffect();
        Game.Do("wait", "1");
        Assert.Equal(score + 21, GameManager.Instance.CurrentScore);
        Assert.Equal(1, Money);

        // the EASY section's chest, shown, pays its orbs one by one
        MapSection easy = MapManager.Instance.EntireMap[2];
        Pickable_Chest chest = easy.GetComponentInChildren<Pickable_Chest>(true);
        chest.gameObject.SetActive(true);
        // The EASY section's chest gets 5 orbs, paid out over the 3-second wait.
        chest.OrbsInChest = Pickable_Chest.SetOrbCountFromDifficulty(easy);
        chest.ApplyPickableEffect();
        Game.Do("wait", "3");
        Assert.Equal(1 + 5, Money);
        // Checks the first layout of each of the four section types for a chest, inactive ones
        // included.
        for (int d = 0; d < 4; d++) // each difficulty's layout holds a chest
            Assert.NotNull(((GameObject)Resources.Load("SECTIONS/" + (SectionType)d + " 0")).GetComponentInChildren<Pickable_Chest>(true));
    }

    [Fact]
    public void Job10_TheDailyMagicChestOpensOnce_ThenWaitsItsCooldownAndSchedulesItsNotification()
    {
        // Notifications must be on for the chest to schedule its reminder.
        UserConfig.SetNotification(true);
        Load();
        Assert.False(MagicChest.gameObject.activeSelf); // never opened: full in 6 hours
        // A reward time in the past makes `CheckCooldown` fill the chest with 200 orbs.
        MagicChest.NextRewardTime = DateTime.Now.AddSeconds(-1);
        MagicChest.CheckCooldown();
        Assert.Equal(200, MagicChest.OrbsInChest);

        Walk(11);
        Game.Do("swipe", "right");
        Game.Do("swipe", "right");
        Game.Do("wait", "3");
        Assert.Equal(new Vector3(2, 0, 12), Case);
        Assert.Equal(200, Money);
        // The reminder's delay is in milliseconds: 6 × 3600 × 1000 = 21,600,000, six hours.
        Assert.Equal(6 * 3600 * 1000L, AndroidNotifications.Scheduled.Last().delay);

        // A new run reads the cooldown back: the chest is hidden, its unavailable marker shows,
        // and the next reward is 355 to 360 minutes away.
        Load();
        Assert.False(MagicChest.gameObject.activeSelf);
        Assert.True(MagicChest.Orb_IfUnavailableGO.activeSelf);
        Assert.InRange(MagicChest.NextRewardTime, DateTime.Now.AddMinutes(355), DateTime.Now.AddMinutes(360));
        PlayerPrefs.DeleteKey("UserConfig_Notifications");
    }

    [Fact]
    public void Job11_APowerUpPickedInTheLevelIsStoredThenUsedByItsButton()
    {
        Load();
        Walk(6);
        // Moving the power-up onto the case ahead makes the next tap pick it up.
        PowerUp pu = Object.FindObjectsOfType<PowerUp>().First(); // the EASY section's, of a random kind
        pu.transform.position = GridElement.GetRealWorldPositionFromGridCase(Case + Vector3.forward);
        Game.Do("tap");
        Game.Do("wait", "1");
        Assert.Same(pu, Stored);

        List<TrackingEvent> used = new List<TrackingEvent>();
        // Using the stored power-up empties the slot and raises exactly one `USE_POWER_UP` event.
        EventManager.Instance.Listen(EventType.USE_POWER_UP, used.Add);
        Game.Do("click", "PowerUp");
        Assert.Null(Stored);
        Assert.Single(used);
    }

    [Theory]
    [InlineData("Camo")]
    [InlineData("Clone")]
    [InlineData("OrbRain")]
    [InlineData("Pow")]
    [InlineData("Speed")]
    public void Job13_EachPowerUpBoughtInTheShopIsStored_Job11_ThenHasItsEffect(string name)
    {
        // The run starts with 100 orbs and every purchase leaves 0, so each power-up costs 100.
        // The stored type's name ends with the button's suffix, e.g. `PU_Speed` for "Speed".
        Load(100);
        Walk(6);
        Enter("ShopEASY");
        Assert.Equal((int)PanelName.SpecialOfferPowerUp, Screen);
        // The pickup count taken before the purchase lets `OrbRain` prove it added pickups.
        int orbs = Object.FindObjectsOfType<Pickable>().Length;
        Game.Do("click", "Buy" + name);
        Assert.Equal(0, Money);
        Assert.EndsWith(name, Stored.GetType().Name);
        Assert.Equal((int)PanelName.InGame, Screen);

        Game.Do("click", "PowerUp");
        PlayerControl pc = PlayerControl.Instance;
        switch (name)
        {
            case "Camo": Assert.Equal(MovableState.HIDDEN, pc.CamouflageState); break;
            case "Clone": Assert.IsType<PlayerClone>(pc); break;
            case "OrbRain": Assert.True(Object.FindObjectsOfType<Pickable>().Length > orbs); break;
            case "Pow": Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => e.CurrentState == EnemyState.DEAD); break;
            default: Assert.Equal(0.3f, pc.PowerUpMultiplier); Assert.True(Time.timeScale < 1); break;
        }
    }

    [Fact]
    public void AStoredPowerUpIsUsedOnlyWhenReady()
    {
        Load(100);
        Walk(6);
        Enter("ShopEASY");
        Game.Do("click", "BuySpeed");
        PowerUp speed = Stored;
        Game.Do("click", "Ability"); // aiming the bomb slows time down: no speed power-up meanwhile
        Game.Do("click", "PowerUp");
        Assert.Same(speed, Stored);
        Assert.Equal(1f, PlayerControl.Instance.PowerUpMultiplier);

        Game.Do("click", "Ability"); // aiming off, time back to normal
        Game.Do("click", "PowerUp");
        Assert.Null(Stored);
        Assert.Equal(0.3f, PlayerControl.Instance.PowerUpMultiplier);
    }

    [Fact]
    public void Job11_APowerUpIsStillStoredOnceItsButtonIsGone()
    {
        Load(100);
        Walk(6);
        // Destroying the button first shows the purchase still stores the power-up and returns to
        // the in-game screen.
        Object.Destroy(Button_AvailablePowerUp.Instance.gameObject);
        Enter("ShopEASY");
        Game.Do("click", "BuySpeed");
        Assert.IsType<PU_Speed>(Stored);
        Assert.Equal((int)PanelName.InGame, Screen);
    }

    [Theory]
    [InlineData("Shino")]
    [InlineData("Hood")]
    [InlineData("Kunoichi")]
    [InlineData("Samfi")]
    [InlineData("Wolf")]
    public void Job12_EachCostumeGivesItsSpecialAbility_TheAimedOnesTakeTheTappedCase(string costume)
    {
        Load(costume: costume);
        Walk(6);
        Game.Do("swipe", "left"); // the ninja turned, the case aimed left of x=0
        // The target is one case left of and one ahead of the player. The tap sends its x and z so
        // the aimed abilities use that case.
        Vector3 target = Case + new Vector3(-1, 0, 1);
        List<Vector3> blasts = new List<Vector3>();
        Bomb.BombDetonation blast = (x, y, z, r) => blasts.Add(new Vector3(x, y, z));
        // Detonations are recorded by position and the handler is removed afterwards, so later
        // tests do not add to this list.
        Bomb.OnDetonation += blast;
        Game.Do("click", "Ability");
        Game.Do("tap", target.x.ToString(), target.z.ToString());
        Game.Do("wait", "0.5");
        Bomb.OnDetonation -= blast;
        PlayerControl pc = PlayerControl.Instance;
        switch (costume)
        {
            case "Shino": Assert.Equal(new[] { target }, blasts); break;
            case "Hood": Assert.Equal(MovableState.HIDDEN, pc.BushState); break;
            case "Kunoichi": Assert.Equal(target, Case); break;
            case "Samfi": Assert.True(Time.timeScale < 1); break;
            default: Assert.Equal(MovableState.HIDDEN, pc.CamouflageState); break;
        }

        // After six seconds every ability has ended: states back to normal and time at full speed.
        Game.Do("wait", "6");
        Assert.Equal(MovableState.NORMAL, pc.BushState);
        Assert.Equal(MovableState.NORMAL, pc.CamouflageState);
        Assert.Equal(1f, Time.timeScale);

        if (pc.m_SpecialAbility is InstantAbility)
        {
            pc.TriggerSpecialAbility(); // used again, then cancelled: it ends at once, and for good
            pc.CancelSpecialAbility();
            Game.Do("wait", "1");
            Assert.Equal(MovableState.NORMAL, pc.BushState);
            Assert.Equal(MovableState.NORMAL, pc.CamouflageState);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(pc.m_SpecialAbility.GetComponent<Chronometer>());
        }
        PlayerPrefs.DeleteKey("lastCostumeUsedId");
    }

    [Fact]
    public void Job13_ThePowerUpShopRefusesWithoutMoney_OffersHalfPriceOrAnAd_TheOrbShopGivesOrbsForAnAd()
    {
        // Without money, the pow purchase stores nothing and opens the orb packs screen.
        Load();
        Walk(6);
        Enter("ShopEASY");
        Game.Do("click", "BuyPow");
        Assert.Null(Stored);
        Assert.Equal((int)PanelName.BuyOrbs, Screen);
        Game.Do("click", "Back");
        Game.Do("click", "Leave");

        // what the entrance opens past the ad's 75 %: the pow at half price
        UserCollection.Instance.AddMoney(50);
        // The price shown is 50, half, and the purchase takes the whole 50-orb wallet.
        PanelPowerUpShop.Instance.OpenPowerUpShopPanel(99, 3);
        Game.Do("wait", "1");
        Assert.Equal("50", Button_SpecialOfferPowerUp.Instance.PriceText.text);
        Game.Do("click", "PowerUpOffer");
        Assert.IsType<PU_Pow>(Stored);
        Assert.Equal(0, Money);

        // under 75 %: the clone for an ad
        PanelPowerUpShop.Instance.OpenPowerUpShopPanel(0, 1);
        // The clone is given for an ad, so the wallet stays at 0.
        Game.Do("wait", "1");
        Game.Do("click", "PowerUpOffer");
        Game.Do("wait", "1");
        Assert.IsType<PU_Clone>(Stored);
        Assert.Equal(0, Money);

        // Watching the orb shop's ad pays 100 orbs and returns to the in-game screen.
        Enter("OrbEASY");
        Assert.Equal((int)PanelName.SpecialOfferOrbs, Screen);
        Game.Do("click", "OrbOffer");
        Game.Do("wait", "3");
        Assert.Equal(100, Money);
        Assert.Equal((int)PanelName.InGame, Screen);

        // a money ad's callback is for that ad alone: the next ad does not call it again
        int finished = 0;
        // After the two-second wait, a later ad must not call this callback a second time;
        // `finished` stays 1.
        SEC_AdManager.Instance.ShowAdForVirtualMoney(() => finished++);
        Game.Do("wait", "2");
        PanelPowerUpShop.Instance.OpenPowerUpShopPanel(0, 1);
        Game.Do("wait", "1");
        Game.Do("click", "PowerUpOffer");
        Game.Do("wait", "1");
        Assert.Equal(1, finished);

        // a bonus shown while a parchment's still counts down counts down itself
        FXManager.Instance.ShowOrbBonus(300, 3f);
        // `Substring(2)` skips the "+ " prefix seen in "+ 20", leaving the bonus's current count,
        // which must be between 1 and 100.
        Enter("OrbEASY");
        Game.Do("click", "OrbOffer");
        Game.Do("wait", "1.5");
        Assert.True(FXManager.Instance.OrbBonusWidget.activeSelf);
        Assert.InRange(int.Parse(FXManager.Instance.OrbBonusText.text.Substring(2)), 1, 100);
    }

    [Fact]
    public void Job13_TheTeleportShopNeedsTheDifficultyReachedAndMoney_ThenTeleportsAheadWithScore()
    {
        // Only medium is reached. Fourteen taps reach the teleport shop entrance at z 15, and the
        // offer starts on medium.
        Load(0, 1);
        Walk(14);
        Assert.Equal((int)PanelName.SpecialOfferTeleport, Screen);
        Assert.Equal(0, Button_SpecialOfferTeleport.OfferPowerUpType); // hard not reached: the offer stays on medium
        Game.Do("click", "TeleportMedium");
        // With no money, the teleport opens the orb packs screen.
        Assert.Equal((int)PanelName.BuyOrbs, Screen);
        Game.Do("click", "Back");

        UserCollection.Instance.AddMoney(1000);
        // Hard was not reached, so that teleport is refused and the 1000 orbs stay.
        Game.Do("click", "TeleportHard");
        Assert.Equal(1000, Money);
        // The medium teleport costs 250 (1000 to 750). It scores 10 per EASY section skipped and
        // puts the player in a MEDIUM section.
        Game.Do("click", "TeleportMedium");
        Game.Do("wait", "1");
        Assert.Equal(750, Money);
        Assert.Equal(GameConstants.SectionCountEASY * 10, GameManager.Instance.CurrentScore);
        Assert.Equal(SectionType.MEDIUM, MapManager.Instance.GetMapSectionForZ((int)Case.z).m_SectionType);
        // Deletes the difficulty keys so other tests start unreached.
        foreach (string k in Reached) PlayerPrefs.DeleteKey(k);
    }

    [Fact]
    public void Job19_InvestedOrbsGrowTheLongRunBonuses_WhichComeBackAfterARestart()
    {
        Load(1300);
        // Reads the `SpeedReward` text on screen 6, inactive children included, because the screen
        // may be hidden.
        Func<string> speedText = () => UIGameplayController.Instance.m_Screens[6].GetComponentsInChildren<Text>(true).First(t => t.name == "SpeedReward").text;
        try
        {
            // the start's bonuses: 1 % per 100 orbs up to 50 %, and up to 300 orbs more in the magic chest; a click on the upgrades invests 250 orbs
            Game.Do("click", "Upgrades");
            // Two investments of 250 make 500 orbs, so 5 %. Three more investments leave 1300 − 5
            // × 250 = 50, too few for another.
            Game.Do("click", "InvestSpeed");
            Game.Do("click", "InvestSpeed");
            Assert.Equal(5f, LongRunManager.Instance.GetCurrentRewardFromType(LongRunBonusType.SPEED_BOOST));
            Assert.Equal("5", speedText());
            Game.Do("click", "InvestSecondChance");
            Game.Do("click", "InvestMagicChest");
            Game.Do("click", "InvestCriticalHit");
            Assert.Equal(50, Money);
            Game.Do("click", "InvestSpeed"); // short of orbs: the orb packs, nothing invested
            Assert.Equal((int)PanelName.BuyOrbs, Screen);
            Assert.Equal(50, Money);
            Assert.Equal(500, LongRunManager.GetInvestedAmount(LongRunBonusType.SPEED_BOOST));

            // a restart reads lrp.sec again
            LongRunProgression.ProgressionLoaded = false;
            // Clearing the loaded flag and the list makes the next `Load` read the saved
            // progression from disk.
            LongRunProgression.InvestedAmounts = new List<LongRunProgression.LRIndividualProgression>();
            Load();
            // 0.002f × 95 is 0.19, compared to 4 decimal places; this shows the saved speed bonus
            // is applied on restart.
            Assert.Equal(0.002f * 95, PlayerControl.Instance.MovementAnimationDuration, 4);
            Game.Do("click", "Upgrades");
            Assert.Equal("5", speedText());
            Game.Do("click", "Back");
            MagicChest.NextRewardTime = DateTime.MinValue;
            MagicChest.CheckCooldown();
            // The 250 orbs invested in the magic chest add 2 to its 200.
            Assert.Equal(200 + 2, MagicChest.OrbsInChest);
            UnityEngine.Random.InitState(35); // the detection's roll: 2, within the 2.5 % second chance
            PlayerControl.Instance.Detected();
            // The detection is survived: the game is not over and the player is camouflaged.
            Assert.False(GameManager.Instance.GameIsOver);
            Assert.Equal(MovableState.HIDDEN, PlayerControl.Instance.CamouflageState);

            // a kill may be a critical hit (2.5 %): a bomb goes off at the player
            int blasts = 0;
            // Counts detonations while the handler is attached. The seeded kill must trigger
            // exactly one.
            Bomb.BombDetonation blast = (x, y, z, r) => blasts++;
            Bomb.OnDetonation += blast;
            UnityEngine.Random.InitState(49); // the kill's roll: 2, within it
            ((Enemy)Object.FindObjectOfType(typeof(Enemy))).TryKill(true);
            Game.Do("wait", "1");
            Bomb.OnDetonation -= blast;
            Assert.Equal(1, blasts);
        }
        finally
        {
            // Runs even when an assertion fails. It empties the invested amounts, saves them and
            // re-caches the rewards, so later tests run without bonuses.
            LongRunProgression.InvestedAmounts.Clear();
            LongRunProgression.Save();
            LongRunManager.Instance.CacheCurrentRewards();
        }
    }
}
