using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Issue 11: tutorial, challenges, medals and missions (jobs 2 and 16-18).
public class ProgressTests : IDisposable
{
    // the next tests start from the first launch's mission choice: none, from the first pack
    public void Dispose()
    {
        // xUnit runs Dispose after each test of the class.
        GameConstants.MissionToLaunch = -1;
        GameplayScene.LaunchedPack = null;
    }

    static int Screen { get { return UIGameplayController.Instance.CurrentlyDisplayedScreen; } }
    static UserCollection Wallet { get { return UserCollection.Instance; } }
    static ChallengesManager Challenges { get { return ChallengesManager.Instance; } }

    static void Endless()
    {
        // Every test starts from the same run count.
        PlayerPrefs.SetInt("EndlessRunCount", 0);
        Game.Endless();
    }

    static void Do(int times, params string[] command)
    {
        for (int i = 0; i < times; i++)
        {
            Game.Do(command);
        }
    }

    // a challenge as the factory makes it, listening once when set in play (RestoreAllChallenges listens, as after a load)
    static Challenge Make(ChallengeType type, int level, double startHoursAgo = 0)
    {
        Challenge c = ChallengeFactory.CreateNewChallenge(type, level);
        // Drops the listener the factory added, so the one RestoreAllChallenges adds is the only
        // one and each event counts once.
        Challenges.Forget(c);
        // Four hours from the start: 5 hours ago has expired, and 24 × 8 hours back so has the
        // weekly.
        c.SetDates(DateTime.Now.AddHours(-startHoursAgo), TimeSpan.FromHours(4));
        return c;
    }

    static void SetInPlay(Challenge daily1, Challenge daily2, Challenge weekly)
    {
        Challenges.RestoreAllChallenges(new ChallengeState { Daily1 = daily1, Daily2 = daily2, Weekly = weekly });
    }

    static void Fire(EventType type, int times)
    {
        for (int i = 0; i < times; i++)
        {
            EventManager.Instance.FireEvent(type);
        }
    }

    // Job 2: the first launch goes to the tutorial; its hints show, its end zone pays 500 orbs (once) and opens the endless run.
    [Fact]
    public void TutorialPlaysToItsEndAndLandsInTheEndlessRunWithFiveHundredOrbsOnce()
    {
        PlayerPrefs.DeleteKey("TutoDone");
        GameConstants.MissionToLaunch = -1;
        Game.Load(GameStart.LoaderScene);
        Assert.Equal("Gameplay_Mission", Application.loadedLevelName);
        // Emptied so 500 is exactly the tutorial's pay.
        Wallet.Reset();
        for (int run = 0; run < 2; run++)
        {
            if (run == 1)
            {
                // the tutorial played again pays nothing more
                GameConstants.InTutorial = true;
                Game.Load("Gameplay_Mission");
            }
            Do(12, "tap");
            Assert.True(TutoManager.Instance.gameObject.activeSelf);
            Assert.Equal(LanguageManager.LocalizedText_TutoMessage1, TutoManager.Instance.feedbackText.text);
            // through the gap at x = -1, then along the edge x = -4, out of the guard's sight
            Game.Do("swipe", "left");
            Do(2, "tap");
            Do(3, "swipe", "left");
            Do(14, "tap");
            Game.Do("wait", "2");
            Assert.Equal("Gameplay_Seamless", Application.loadedLevelName);
            Assert.Equal(1, PlayerPrefs.GetInt("TutoDone"));
            Assert.Equal(500, Wallet.CurrentMoney);
        }
    }

    // Job 16: runs advance "Play 5 sessions", its completion at a run's start pops in game, its chest pays once, and it
    // goes on after a retry.
    [Fact]
    public void ChallengeAdvancesPopsInGamePaysItsChestAndGoesOnAfterARetry()
    {
        Endless();
        SetInPlay(Make(ChallengeType.RetryXTimes, 0), Make(ChallengeType.BlinkXTimes, 0), Make(ChallengeType.KnockOutXEnemies, 7));
        Game.Load("Gameplay_Seamless"); // as at a launch, the scene is loaded with the challenges in play
        // Four starts of five: 0.8.
        Fire(EventType.LEVEL_START, 4);
        Assert.Equal(0.8f, Challenges.Daily1.GetProgression(), 3);
        // The run these taps begin is the fifth start, completing the challenge.
        Do(4, "tap");
        Assert.Equal((int)PanelName.InGame, Screen);
        // Time for the displayer to slide in to x 0.
        Game.Do("wait", "0.6");
        ChallengeDisplayer shown = PanelInGame.Instance.m_ChallengeDisplayer;
        Assert.True(shown.ChestGO.activeSelf);
        Assert.Equal(0f, shown.transform.localPosition.x);
        Assert.Equal(Challenges.Daily1.Description, shown.m_Description.text);

        Game.Do("click", "ChallengeChest");
        Assert.Equal(50, Wallet.CurrentMoney);
        Assert.True(Challenges.Daily1.RewardCollected);
        // A second click pays nothing.
        Game.Do("click", "ChallengeChest");
        Assert.Equal(50, Wallet.CurrentMoney);

        Game.Do("click", "Pause");
        Assert.Equal(Challenges.Weekly.Description, PanelPauseMenu.Instance.ChallengeDisplayers[2].m_Description.text);
        // The 4-hour slot less the seconds the test took.
        Assert.Contains("03h 59m", PanelPauseMenu.Instance.ChallengeDisplayers[2].RemainingTime.text);
        Game.Do("click", "Retry");
        Do(4, "tap");
        Game.Do("hold", "1.5");
        // Blinking for 1.5 s counts as a tenth of the objective.
        Assert.Equal(0.1f, Challenges.Daily2.GetProgression(), 3);
    }

    // Saved in chlngs.sec: the next launch reads the challenges back; an expired daily or weekly is replaced by a new one
    // ending with its 4-hour slot or on next Monday.
    [Fact]
    public void SavedChallengesAreReadBackAndExpiredOnesReplaced()
    {
        Endless();
        Challenge orbs = Make(ChallengeType.CollectXOrbs, 0);
        SetInPlay(orbs, Make(ChallengeType.ScoreX, 0, 5), Make(ChallengeType.KnockOutXEnemies, 7, 24 * 8));
        // Five orbs of twenty: 0.25 after reloading.
        Fire(EventType.PICKUP_ITEM, 5);
        Challenges.SaveAllChallenges();

        // Accessing Challenges after the destroy makes a new manager; the step runs its start,
        // which reads the saved file.
        UnityEngine.Object.DestroyImmediate(Challenges.gameObject);
        ChallengesManager next = Challenges;
        EngineLoop.Step();
        Assert.True(next.ChallengesAreReady);
        Assert.Equal(ChallengeType.CollectXOrbs, next.Daily1.type);
        Assert.Equal(0.25f, next.Daily1.GetProgression(), 3);
        Assert.Equal(orbs.ExpirationDate, next.Daily1.ExpirationDate);
        DateTime now = DateTime.Now;
        // The end of the current 4-hour slot; at 13:40, 13 / 4 × 4 + 4 = 16:00.
        DateTime slot = now.Date.AddHours(now.Hour / 4 * 4 + 4);
        Assert.Equal(slot, next.Daily2.ExpirationDate);
        Assert.NotEqual(next.Daily1.type, next.Daily2.type);
        // Days to next Monday: on a Monday 7, on a Sunday 1.
        DateTime monday = now.Date.AddDays(7 - ((int)now.DayOfWeek + 6) % 7);
        Assert.Equal(monday, next.Weekly.ExpirationDate);
        Fire(EventType.PICKUP_ITEM, 1);
        // Six of twenty: the reloaded challenge still listens.
        Assert.Equal(0.3f, next.Daily1.GetProgression(), 3);
    }

    // A challenge's objective and reward grow with its level; one without its own progression shows 0 until won, then 1;
    // a challenge that wins and stops listening does not keep the next listener from the same event.
    [Fact]
    public void ChallengeObjectiveRewardAndProgressionFollowItsRules()
    {
        Endless();
        Challenge orbs = ChallengeFactory.CreateNewChallenge(ChallengeType.CollectXOrbs, 2);
        // Level 2 asks for 30 orbs and pays 100.
        Assert.Contains("30", orbs.Description);
        Assert.Equal(100, orbs.GetReward().money);
        Assert.Same(orbs.GetReward(), orbs.CollectReward());
        // The reward is paid once: the second collect returns null.
        Assert.Null(orbs.CollectReward());

        Challenge levels = ChallengeFactory.CreateNewChallenge(ChallengeType.GoThroughXLevels, 0);
        Fire(EventType.LEVEL_END, 4);
        // With no progression of its own it shows 0 until the fifth level ends.
        Assert.Equal(0f, levels.GetProgression());
        Fire(EventType.LEVEL_END, 1);
        Assert.Equal(1f, levels.GetProgression());

        Challenge first = ChallengeFactory.CreateNewChallenge(ChallengeType.CollectXOrbs, 0);
        // The first needs 20; the twentieth completes it, which stops its listening, and the
        // second created in between must still count it: 1 / 20 = 0.05.
        Fire(EventType.PICKUP_ITEM, 19);
        Challenge second = ChallengeFactory.CreateNewChallenge(ChallengeType.CollectXOrbs, 0);
        Fire(EventType.PICKUP_ITEM, 1);
        Assert.Equal(1f, first.GetProgression());
        Assert.Equal(0.05f, second.GetProgression(), 3);
    }

    // Job 17: the run starts the session medals; five moves without scoring earn "Forgot Something" (UNLOCK_MEDAL), reaching
    // MEDIUM earns "Moving Forward 2".
    [Fact]
    public void SessionMedalIsEarnedFromTheRunsEvents()
    {
        PlayerPrefs.SetInt("Reached_Medium", 1); // the teleport shop offers MEDIUM
        Endless();
        List<string> earned = new List<string>();
        EventManager.Instance.Listen(EventType.UNLOCK_MEDAL, e => earned.Add(e.GetData<string>("medal_name")));
        // Five taps, then four sideways swipes that score nothing; the fifth swipe earns the
        // medal.
        Do(5, "tap");
        for (int i = 0; i < 4; i++)
        {
            Game.Do("swipe", i % 2 == 0 ? "left" : "right");
        }
        Assert.DoesNotContain("Forgot Something", earned);
        Game.Do("swipe", "left");
        Assert.Contains("Forgot Something", earned);
        Assert.Contains(MedalsManager.Instance.obtainedMedals, m => m.name == "Forgot Something");

        // teleported to MEDIUM, the run has reached the second difficulty: "Moving Forward 2", once
        Game.Do("swipe", "right");
        // Back on the row, nine taps reach the teleport shop; 250 pays for MEDIUM.
        Do(9, "tap");
        Wallet.AddMoney(250);
        Game.Do("click", "TeleportMedium");
        Game.Do("wait", "1");
        Do(2, "tap");
        // Exactly once.
        Assert.Single(earned, "Moving Forward 2");
        Assert.DoesNotContain("Moving Forward 3", earned);
        PlayerPrefs.DeleteKey("Reached_Medium");
    }

    // A timed medal or challenge counts only its window: every score or kill older than it leaves at once.
    [Fact]
    public void TimedMedalAndChallengeDropEveryEntryOlderThanTheirWindow()
    {
        Endless();
        List<string> earned = new List<string>();
        EventManager.Instance.Listen(EventType.UNLOCK_MEDAL, e => earned.Add(e.GetData<string>("medal_name")));
        // Fifty points within any 5 seconds.
        new M_ScoreXInLessThanYSeconds("Quick 50", 50, 5f);
        Challenge quick = ChallengeFactory.CreateNewChallenge(ChallengeType.KillXEnemiesInLessThanTseconds, 0);
        for (int i = 0; i < 40; i++)
        {
            GameManager.Instance.AddScore(1);
        }
        Fire(EventType.KILL_ENEMY, 2);
        // Six seconds expire the first 40 points and both kills; the 20 after count alone, and 30
        // more make 50.
        Game.Do("wait", "6");
        GameManager.Instance.AddScore(20);
        Assert.DoesNotContain("Quick 50", earned);
        Assert.Equal(0f, quick.GetProgression());
        GameManager.Instance.AddScore(30);
        Assert.Contains("Quick 50", earned);
    }

    // Job 18: a mission chosen from its pack is played to its key; its result shows with its medals, is kept, and the
    // next mission of the pack is offered.
    [Fact]
    public void MissionPlaysToItsKeyShowsAndKeepsItsResultAndOffersTheNext()
    {
        Endless();
        Game.Do("click", "Packs");
        Game.Do("click", "Pack1");
        Game.Do("click", "Mission1");
        Assert.Equal("Gameplay_Mission", Application.loadedLevelName);
        Do(17, "tap");
        Assert.Equal((int)PanelName.SuccessMission, Screen);
        Game.Do("wait", "3");
        PanelSuccessMission success = PanelSuccessMission.Instance;
        MissionResult result = success.CurrentSessionResult;
        // Completed, no kill, between 5 and 20 seconds.
        Assert.True(result.Completed && result.CompletedNoKill && result.CompletionTime > 5 && result.CompletionTime < 20);
        Assert.True(success.CurrentSessionCompletedMedal.activeSelf && success.CurrentSessionNoKillMedal.activeSelf && success.CurrentSessionPerfectTimeMedal.activeSelf);
        Assert.Equal(result.CompletionTime, Wallet.GetMissionResult("pack_1_mission_0").CompletionTime);
        // A key each for completion, no kill and perfect time.
        Assert.Equal(3, MapManager.Instance.CurrentMission.KeysEarned);

        Game.Do("click", "NextMission");
        Assert.Equal("pack_1_mission_1", MapManager.Instance.CurrentMission.MissionUniqueID);
        Assert.Equal((int)PanelName.BeforeGame, Screen);
    }

    // An item's displayer, wired as the start wires a screen, shows the item's count when the collection updates.
    [Fact]
    public void ItemDisplayerShowsTheItemsCountWhenTheCollectionUpdates()
    {
        Endless();
        ItemInCollectionDisplayer shown = Kit.Fill(new GameObject("Item").AddComponent<ItemInCollectionDisplayer>());
        shown.UniqueItemIdToDisplay = "shown_item";
        // The step runs the start wiring before the collection updates.
        EngineLoop.Step();
        Wallet.AddItemToCollection("shown_item", false);
        Assert.Equal("1", shown.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    static void Result(string id, float time, bool noKill)
    {
        MissionResult r = new MissionResult(id);
        r.CompletionTime = time;
        r.Completed = true;
        r.CompletedNoKill = noKill;
        Wallet.UpdateMissionResult(id, r);
    }

    // Keys: completed, under the perfect time (strictly), without a kill. Pack 2 needs 3, then lists and launches its own missions.
    [Fact]
    public void KeysFromResultsUnlockPackTwoWhichListsAndLaunchesItsOwnMissions()
    {
        Endless();
        MissionPack pack1 = Content.Collection.MissionPacks[0];
        MissionPack pack2 = Content.Collection.MissionPacks[1];
        // Completed with a kill at time 20: one key, too few to open pack 2.
        Result("pack_1_mission_0", 20, false);
        Assert.Equal(1, pack1.GetTotalKeysEarned());
        Game.Do("click", "Packs");
        Game.Do("click", "Pack2");
        Assert.Equal((int)PanelName.MissionSelectGeneric, Screen);

        // Under the perfect time without a kill: three keys, four in all.
        Result("pack_1_mission_1", 29.5f, true);
        Result("pack_2_mission_1", 12, true);
        Assert.Equal(4, pack1.GetTotalKeysEarned());
        Assert.True(pack2.IsUnlocked);
        Game.Do("click", "Pack2");
        Assert.Equal((int)PanelName.MissionSelect, Screen);
        Assert.Same(pack2, PanelMissionSelect.Instance.PackToDisplay);
        // Pack 2's own keys: three from its one result, out of six.
        Assert.Equal("3/6", PanelMissionSelect.Instance.m_KeysWidget.m_KeysCount.text);
        List<CarouselElement> missions = PanelMissionSelect.Instance.MissionCarousel.m_ElementsInCarousel;
        // A mission without a result shows no time.
        Assert.Equal("--:--", missions[0].GetComponent<CI_Mission>().MissionTimer.text);
        Assert.Equal("12:00", missions[1].GetComponent<CI_Mission>().MissionTimer.text);
        Game.Do("click", "Mission2");
        Assert.Equal("pack_2_mission_1", MapManager.Instance.CurrentMission.MissionUniqueID);
    }
}
