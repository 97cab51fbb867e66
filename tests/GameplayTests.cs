/*
 * Drives whole runs of the Gameplay_Seamless scene and checks moves, map spawning, guards, hiding,
 * kills, dashes, traps, pause and continue through grid cases, enemy states, screens, scores and
 * tracked events. Each test first calls Load, which sets prefs, clears the run's bonuses and swaps
 * the map's third section for the proving ground built from Proving, keeping the map's
 * moving-object list in step. Input goes through Game.Do commands (tap, swipe, hold, wait, click,
 * key), and every position is read back as the player's cached grid case. Put teleports the
 * player, Listen gathers events of one type into a list, Guard finds a guard by type and row, and
 * Watched polls a guard's detection field in quarter-second waits. The built proving section and
 * the GameConstants percentages are static, so they outlive a single test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Issue 9: jobs 3-9, 14 and 15 played in "Gameplay_Seamless" (and issue 5's score, continue and game over).
// The proving ground takes the map's third place (cases z 20..29):
// z21..23 a guard at x=-4 patrolling to x=-2 beside water, a bush and open ground at x=0; z25 statue, armored guard, watchtower at x=1..3;
// z26 traps alarm, confusion, burning, slow down at x=-3..0; z28 obstacle, low obstacle, hole, raised block at x=-4..-1; z29 an armadillo at x=-4, a water guard in water at x=0..2.
public class GameplayTests
{
    // patrols beside water, a bush and open ground; still guards (statue, armored, watchtower); the traps; blocked and raised cases
    static readonly string[] Proving = {
        ".........", "E...~....", "E...b....", "E........", ".........",
        ".....TCW.", ".acfs....", ".........", "#o H.....", "A...w~~.." };

    /// <summary>
    /// Built on the first Load only and kept for the whole class, so every later Load places the
    /// same section template; a Load given a section name leaves it untouched.
    /// </summary>
    static MapSection s_Proving;

    /// <summary>
    /// With a name it places that prefab from SECTIONS/ instead of the proving ground, as Job6 does
    /// with "MEDIUM 0"; either way the new section takes the third slot.
    /// </summary>
    static void Load(string section = null)
    {
        // Set before Game.Load, so the loaded scene already finds the tutorial done and the run
        // count at zero.
        PlayerPrefs.SetInt("TutoDone", 1);
        PlayerPrefs.SetInt("EndlessRunCount", 0);
        GameConstants.InTutorial = false;
        Game.Load("Gameplay_Seamless");
        LongRunManager.Instance.ExistingBonuses.Clear(); // no second chance nor critical hit
        // Cached after the clear, so what it caches follows the emptied bonus list.
        LongRunManager.Instance.CacheCurrentRewards();
        MapManager map = MapManager.Instance;
        // Index 2 is the third section; its position and GlobalMapOffset are handed to the new
        // one, so the new one stands exactly where the old one did.
        MapSection old = map.EntireMap[2];
        if (s_Proving == null)
            s_Proving = Content.Section("SECTIONS/SPECIAL SECTIONS/", "Proving Ground", SectionType.EASY, Proving);
        GameObject go = (GameObject)Object.Instantiate(section == null ? s_Proving.gameObject : Resources.Load("SECTIONS/" + section), old.transform.position, Quaternion.identity);
        MapSection s = go.GetComponent<MapSection>();
        // The old section's moving objects leave the map's active list before it is destroyed, and
        // the new section's join afterwards, so the list holds nothing of the destroyed section.
        map.CurrentActiveMovingObjects.RemoveAll(old.ActiveMovingObjects.Contains);
        Object.Destroy(old.gameObject);
        s.GlobalMapOffset = old.GlobalMapOffset;
        map.EntireMap[2] = s;
        map.CurrentActiveMovingObjects.AddRange(s.ActiveMovingObjects);
    }

    // the player put on a case, as the teleport leaves him
    static void Put(int x, int z)
    {
        // A case is 9 world units on x and z, so Put(1, 24) sets the player at (9, h, 216), h
        // being that case's ground height; SendMovementEvent then announces the move as a step
        // would.
        PlayerControl.Instance.transform.position = new Vector3(x * 9, MapManager.Instance.GetCaseHeight(x, 0, z), z * 9);
        PlayerControl.Instance.SendMovementEvent();
    }

    /// <summary>
    /// Assert.Equal compares through Vector3.Equals, which is exact rather than the approximate ==,
    /// so an expected case must match the cached whole-number case in every component, y being 0 in
    /// every check.
    /// </summary>
    static Vector3 Case { get { return PlayerControl.CachedGridCase; } }

    static List<TrackingEvent> Listen(EventType t)
    {
        List<TrackingEvent> l = new List<TrackingEvent>();
        // The list's Add is the handler, so every event of that type from here on is appended;
        // tests then read its Count, Single or contents.
        EventManager.Instance.Listen(t, l.Add);
        return l;
    }

    static T Guard<T>(int z) where T : Enemy
    {
        // First throws when no guard of type T stands in row z, and the row is the guard's current
        // one, so a patrolling guard is found only while it is in that row.
        return Object.FindObjectsOfType<T>().First(e => e.CurrentGridCase.z == z);
    }

    // waits, telling whether the guard's field of view lay over the player meanwhile
    static bool Watched(Enemy guard, float seconds)
    {
        // Steps of 0.25 s while t < seconds, so 6 seconds gives 24 waits; seen is or-ed at each
        // step, so one active detection case on the player's case at any step makes the result
        // true.
        bool seen = false;
        for (float t = 0; t < seconds; t += 0.25f)
        {
            Game.Do("wait", "0.25");
            seen |= guard.m_FieldOfDetection.GetComponentsInChildren<DetectionFieldCase>(true).Any(c => c.gameObject.activeSelf && c.OPTIM_CurrentGridCaseX == (int)Case.x && c.OPTIM_CurrentGridCaseZ == (int)Case.z);
        }
        return seen;
    }

    static int Screen { get { return UIGameplayController.Instance.CurrentlyDisplayedScreen; } }

    [Fact]
    public void Job3_TapSwipeAndHoldMoveTheNinja_BlockedCasesBump_CameraFollows_ScoreRisesPerNewRow()
    {
        Load();
        List<TrackingEvent> scored = Listen(EventType.SCORE);
        float cameraZ = Camera.main.transform.position.z;
        // Two taps from the start case reach z3, one short of the gate.
        Game.Do("tap");
        Game.Do("tap");
        Assert.Equal(new Vector3(0, 0, 3), Case);
        Game.Do("tap"); // the start gate breaks and the run starts
        Assert.Equal(new Vector3(0, 0, 4), Case);
        // The gate's case reads FREE once broken.
        Assert.Equal(CaseType.FREE, MapManager.Instance.GetCaseType(0, 0, 4));
        Assert.Equal((int)PanelName.InGame, Screen);
        Game.Do("wait", "1");
        // Only rows reached after the run starts score: z4 gives 1, sent as a single SCORE event
        // carrying point_scored 1.
        Assert.Equal(1, GameManager.Instance.CurrentScore);
        Assert.Equal(1, (int)scored.Single().GetData("point_scored"));
        Assert.Equal("1", ScoreWidget.Instance.m_ScoreCount.text);
        Game.Do("swipe", "left"); // the wall
        Assert.Equal(new Vector3(0, 0, 4), Case);
        // Tap to z5 (a new row, score 2), left to x=-1, right back, down to z4: returning to an
        // old row adds nothing, so the score stays 2.
        Game.Do("tap");
        Game.Do("swipe", "left");
        Game.Do("swipe", "right");
        Game.Do("swipe", "down");
        Assert.Equal(new Vector3(0, 0, 4), Case);
        Assert.Equal(2, GameManager.Instance.CurrentScore);
        // 20 world units is more than two 9-unit cases, so the camera has followed the player
        // forward.
        Assert.True(Camera.main.transform.position.z > cameraZ + 20);

        // a swipe kept down runs
        Game.Do("swipe", "up", "1");
        // From z4, one second of held swipe goes at least four cases.
        Assert.True(Case.z >= 8);
    }

    [Fact]
    public void Rules_ObstaclesLowObstaclesAndHolesBlock_ARaisedCaseUnderTheClimbHeightDoesNot()
    {
        Load();
        // From row 27, x=-4..-2 face the obstacle, low obstacle and hole of row 28, which stop a
        // tap; x=-1 faces the raised block, so only that tap reaches z28.
        for (int x = -4; x <= -1; x++)
        {
            Put(x, 27);
            Game.Do("tap");
            Assert.Equal(x == -1 ? 28 : 27, Case.z);
        }
        // Standing on the raised block puts the player 4 units up.
        Assert.Equal(4f, PlayerControl.Instance.transform.position.y);

        // a bump from the raised case hops above it
        float low = 9;
        // Records the lowest height over every frame of the swipe; starting at 9, any frame below
        // the block's top at 4 would show.
        System.Action watch = () => low = Mathf.Min(low, PlayerControl.Instance.transform.position.y);
        EngineLoop.OnFrame += watch;
        Game.Do("swipe", "left"); // the hole
        // Unhooked right after, so the watch covers only that swipe.
        EngineLoop.OnFrame -= watch;
        // The swipe toward the hole at x=-2 leaves the player on (-1, 28), and low >= 4 shows no
        // frame dipped below the block.
        Assert.Equal(new Vector3(-1, 0, 28), Case);
        Assert.True(low >= 4f);
    }

    [Fact]
    public void Job4_SectionsSpawnAheadByDifficulty_AreClearedBehind_AndTheTransitionChangesTheTheme()
    {
        Load();
        MapManager map = MapManager.Instance;
        // Seven sections are loaded at start.
        Assert.Equal(7, map.EntireMap.Count);
        int transition = -1;
        // Each pass puts the player 30 cases further on (30, 60, ...) and waits 3 s; the map must
        // then reach at least 90 cases past him, and the loop stops once a transition section
        // exists, keeping its GlobalMapOffset, the z where it begins.
        for (int z = 30; transition < 0; z += 30)
        {
            Put(4, z);
            Game.Do("wait", "3");
            Assert.True(map.CurrentMapLength >= z + 90);
            MapSection t = map.EntireMap.FirstOrDefault(s => s != null && s.name.StartsWith("Transition EASY to MEDIUM"));
            transition = t != null ? t.GlobalMapOffset : -1;
        }
        // By then the first slot has been cleared behind the player.
        Assert.Null(map.EntireMap[0]);
        Assert.Equal(SectionType.EASY, map.GetMapSectionForZ(transition - 1).m_SectionType);
        Assert.Equal(SectionType.MEDIUM, map.GetMapSectionForZ(transition + 10).m_SectionType);

        ThemeManager theme = ThemeManager.Instance;
        Put(4, transition - 1);
        // Twelve taps from the case just before the transition carry the player into the MEDIUM
        // part, where the theme switches suns and particles and stores Reached_Medium.
        for (int i = 0; i < 12; i++)
        {
            Game.Do("tap");
        }
        Assert.True(theme.m_Suns[0].intensity < 1f && theme.m_Suns[1].intensity > 0.5f);
        Assert.True(theme.m_ParticleSystems[1].emission.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Reached_Medium"));
    }

    // a new run offers its shop and orb sections as soon as the first did, however far the run before went
    [Fact]
    public void Job4_EachRunOffersItsShopAndOrbSectionsAfterItsFirstSix()
    {
        // Both percentages are static, so they are saved here and restored in finally even when an
        // assert fails, leaving later tests the usual odds.
        int shops = GameConstants.ShopPercentage, orbs = GameConstants.OrbShopPercentage;
        GameConstants.ShopPercentage = GameConstants.OrbShopPercentage = 100; // one wherever one may stand
        try
        {
            for (int run = 0; run < 2; run++)
            {
                Load();
                for (int i = 0; i < 3; i++)
                    MapManager.Instance.SpawnNewSection(); // 8 sections spawned
                // Names are matched by prefix, so any numbered shop or orb section of EASY
                // difficulty counts.
                List<string> names = MapManager.Instance.EntireMap.Select(s => s.name).ToList();
                Assert.Contains(names, n => n.StartsWith("ShopEASY"));
                Assert.Contains(names, n => n.StartsWith("OrbEASY"));
                MapManager.Instance.SpawnMultipleSections(); // far on, as a teleport does
            }
        }
        finally
        {
            GameConstants.ShopPercentage = shops;
            GameConstants.OrbShopPercentage = orbs;
        }
    }

    // a bush, a wall, a water case and a ground block lapping one case over a section's start are left out of its maps
    [Fact]
    public void Job4_WhatLapsOverASectionsStartIsLeftOutOfItsMaps()
    {
        Load();
        // The builder adds extras one case before the section's start: z = -9 is one 9-unit case
        // back, the wall sits one case right of the bush and water, and the ground block one case
        // down.
        MapSection s = Content.Section("SECTIONS/SPECIAL SECTIONS/", "Lapping", SectionType.EASY, Proving, t =>
        {
            Vector3 before = new Vector3(0, 0, -9);
            Kit.Make<HidingPlace>("Bush", t, before);
            Kit.Make<Breakable>("Wall", t, before + new Vector3(9, 0, 0));
            Kit.Make<WaterCase>("Water", t, before);
            Kit.Go("Block", t.Find("GROUND"), before + new Vector3(0, -9, 0));
        });
        // Case (0, 0, 0) stays FREE with height 0 though water and a block lie one case before it,
        // while the grid's own bush at local z 2 is still mapped.
        Assert.Equal(CaseType.FREE, s.GetCaseType(0, 0, 0));
        Assert.Equal(CaseType.HIDING_SPOT, s.GetCaseType(0, 0, 2));
        Assert.Equal(0f, s.GetCaseHeight(0, 0, 0));
    }

    [Fact]
    public void Job5_AGuardPatrolsAndSeesThePlayer_TheCageFalls_DecliningTheContinueShowsTheGameOver()
    {
        Load();
        GameManager.Instance.StartSession();
        List<TrackingEvent> detected = Listen(EventType.DETECTED);
        GameManager.Instance.AddMoney(7);
        // (0, 22) is the bush; a step right then up leaves it for open ground at (1, 23), in the
        // row-23 guard's patrol.
        Put(0, 22);
        Game.Do("swipe", "right");
        Game.Do("swipe", "up"); // (1, 23): one new row
        Enemy guard = Guard<Enemy>(23);
        Game.Do("wait", "4");
        // Within 4 s the guard has left x=-4 and caught the player: one DETECTED event, the cage
        // shown and the continue panel up.
        Assert.True(guard.CurrentGridCase.x > -4);
        Assert.True(GameManager.Instance.GameIsOver);
        Assert.Single(detected);
        Assert.True(FXManager.Instance.cage.activeSelf);
        Assert.Equal((int)PanelName.Continue, Screen);
        Assert.True(PanelContinue.Instance.IsActive);

        // Declining shows the game over with the run's score of 1 and the 7 coins added at its
        // start.
        Game.Do("click", "NoThanks");
        Assert.Equal((int)PanelName.GameOver, Screen);
        Assert.Equal("1", PanelGameOver.Instance.m_ScoreDisplayer.text);
        Assert.Equal("7", PanelGameOver.Instance.m_MoneyDisplayer.text);

        Load();
        Game.Do("wait", "0.5");
        EnemyArmadillo armadillo = Guard<EnemyArmadillo>(29);
        Random.InitState(4786); // its next try for a patrol step takes the pause (one in five): it stands and looks
        armadillo.TryFindPathToNextPatrolStep();
        Assert.True(armadillo.m_FieldOfDetection.gameObject.activeSelf);

        Game.Do("key", "O"); // the player far off: a key opens no armored guard's lid
        Assert.False(Guard<EnemyChest>(25).m_Open_Head.activeSelf);

        EnemyStatue statue = Guard<EnemyStatue>(25); // turned a little west of north, it looks north
        statue.transform.rotation = Quaternion.Euler(0, -10, 0);
        statue.UpdateFOV(true);
        // The field's first row starts on (1, 26), the case just north of the statue at (1, 25).
        DetectionFieldCase first = statue.m_FieldOfDetection.FirstRow[0];
        Assert.Equal(new Vector2(1, 26), new Vector2(first.OPTIM_CurrentGridCaseX, first.OPTIM_CurrentGridCaseZ));
    }

    [Fact]
    public void Job6_DivingInWaterABushAndCamouflageHideFromAGuardLookingOverThem()
    {
        Load();
        GameManager.Instance.StartSession();
        List<TrackingEvent> underwater = Listen(EventType.UNDERWATER);
        // A tap from (0, 20) lands in the water at (0, 21).
        Put(0, 20);
        Game.Do("tap");
        // The guard's field covers the player within 6 s, yet he stays HIDDEN underwater and one
        // UNDERWATER event is sent.
        Assert.True(Watched(Guard<Enemy>(21), 6));
        Assert.Equal(MovableState.HIDDEN, PlayerControl.Instance.WaterState);
        Assert.Single(underwater);
        // (0, 22) is the bush.
        Game.Do("tap");
        Assert.False(Watched(Guard<Enemy>(22), 4)); // the bush blocks the sight
        Game.Do("swipe", "right");
        Assert.False(Watched(Guard<Enemy>(22), 4)); // and what lies behind
        // With the costume on, the step up to (1, 23) is seen by that row's guard, but the game
        // goes on.
        PlayerControl.Instance.StartEnemyCostume();
        Game.Do("swipe", "up");
        Assert.True(Watched(Guard<Enemy>(23), 6));
        Assert.False(GameManager.Instance.GameIsOver);

        Load("MEDIUM 0"); // the level's water, in the armadillo's sight
        GameManager.Instance.StartSession();
        // The swipe down puts the player on row 22, the armadillo's row.
        Put(-1, 23);
        Game.Do("swipe", "down");
        Assert.True(Watched(Guard<EnemyArmadillo>(22), 30)); // it looks on one step in five
        Assert.Equal(MovableState.HIDDEN, PlayerControl.Instance.WaterState);
        Assert.False(GameManager.Instance.GameIsOver);
    }

    [Fact]
    public void Job7_SteppingIntoAGuardKillsIt_ArmoredGuardsAndWatchtowersResist_ABombKillsThemAndGuardsHearIt()
    {
        Load();
        GameManager.Instance.StartSession();
        List<TrackingEvent> kills = Listen(EventType.KILL_ENEMY);
        // A tap from (1, 24) steps into the statue at (1, 25): it dies, the player takes its case
        // and one KILL_ENEMY event is sent.
        Put(1, 24);
        Game.Do("tap");
        Assert.Equal(EnemyState.DEAD, Guard<EnemyStatue>(25).CurrentState);
        Assert.Equal(new Vector3(1, 0, 25), Case);
        Assert.Single(kills);
        Game.Do("wait", "1");
        // Steps into the armored guard at x=2 and the watchtower at x=3 leave the player on row 24
        // and both guards alive.
        foreach (int x in new[] { 2, 3 })
        {
            Put(x, 24);
            Game.Do("tap");
            Game.Do("wait", "0.5");
            Assert.Equal(new Vector3(x, 0, 24), Case);
        }
        EnemyChest armored = Guard<EnemyChest>(25);
        EnemyWatchtower tower = Guard<EnemyWatchtower>(25);
        Assert.True(armored.CurrentState != EnemyState.DEAD && tower.CurrentState != EnemyState.DEAD);

        // The bomb goes off on (1, 24); its blast kills the guards at (2, 25) and (3, 25), and the
        // guards of rows 22 and 29 turn SUSPICIOUS at the sound.
        GameObject bomb = (GameObject)Object.Instantiate(Resources.Load("Bomb"), GridElement.GetRealWorldPositionFromGridCase(1, 0, 24), Quaternion.identity);
        bomb.GetComponent<Bomb>().Detonate();
        Assert.True(armored.CurrentState == EnemyState.DEAD && tower.CurrentState == EnemyState.DEAD);
        Assert.Equal(EnemyState.SUSPICIOUS, Guard<Enemy>(22).CurrentState);
        Assert.Equal(EnemyState.SUSPICIOUS, Guard<EnemyArmadillo>(29).CurrentState);
    }

    [Fact]
    public void Job8_HoldingStillThenReleasingDashesTwoCases_KillingTheGuardOnTheWay()
    {
        Load();
        GameManager.Instance.StartSession();
        List<TrackingEvent> dashes = Listen(EventType.DASH);
        Game.Do("tap");
        Game.Do("tap");
        Game.Do("tap"); // the start gate breaks
        // A 1.5 s hold from z4 dashes two cases, to z6.
        Game.Do("hold", "1.5"); // from the broken gate's case
        Assert.Equal(new Vector3(0, 0, 6), Case);
        Put(4, 20);
        Game.Do("hold", "0.5"); // too short: a step
        Assert.Equal(new Vector3(4, 0, 21), Case);
        // From (4, 21) the dash ends two cases on, at z23.
        Game.Do("hold", "1.5");
        Assert.Equal(new Vector3(4, 0, 23), Case); // the first case checked is the player's own
        // The dash from (1, 24) runs through the statue at (1, 25), kills it and stops at (1, 26).
        Put(1, 24);
        Game.Do("hold", "1.5");
        Game.Do("wait", "1");
        Assert.Equal(EnemyState.DEAD, Guard<EnemyStatue>(25).CurrentState);
        Assert.Equal(new Vector3(1, 0, 26), Case);
        Put(-4, 27);
        Game.Do("hold", "1.5"); // an obstacle ahead
        Assert.Equal(new Vector3(-4, 0, 27), Case);
        // Each of the four 1.5 s holds sent a DASH event, the blocked one included; the 0.5 s hold
        // sent none.
        Assert.Equal(4, dashes.Count);
    }

    [Fact]
    public void Job9_EachTrapAppliesAndEndsAfterItsScoreCount()
    {
        Load();
        GameManager.Instance.StartSession();
        PlayerControl p = PlayerControl.Instance;
        // A tap from each case of row 25 steps on one trap of row 26: alarm at x=-3, confusion at
        // -2, burning at -1, slow down at 0.
        for (int x = -3; x <= 0; x++)
        {
            Put(x, 25);
            Game.Do("tap");
        }
        Assert.True(Enemy.OnAlert && p.IsConfused && p.IsBurning && p.IsSlowedDown);
        // The slow-down sets MovementMultiplier to 3.
        Assert.Equal(3f, p.MovementMultiplier);
        Put(-1, 27);
        Game.Do("swipe", "left");
        Game.Do("wait", "0.5");
        Assert.Equal(new Vector3(0, 0, 27), Case); // left and right swapped

        // Six taps forward from (4, 27): confusion, burning and slow-down end within them, while
        // the alarm lasts until the ten taps after.
        Put(4, 27);
        for (int i = 0; i < 6; i++)
        {
            Game.Do("tap");
        }
        Game.Do("wait", "1");
        Assert.False(p.IsConfused || p.IsBurning || p.IsSlowedDown);
        Assert.True(Enemy.OnAlert);
        for (int i = 0; i < 10; i++)
        {
            Game.Do("tap");
        }
        Game.Do("wait", "1");
        Assert.False(Enemy.OnAlert);

        Load();
        GameManager.Instance.StartSession();
        Put(-3, 25);
        Game.Do("tap");
        Game.Do("click", "Pause");
        Game.Do("click", "Retry");
        // OnAlert belongs to the Enemy type rather than a guard, so only a reset on Retry turns it
        // off here.
        Assert.False(Enemy.OnAlert); // the alarm ends with its run
    }

    [Fact]
    public void Job14_PauseStopsTheGuardsAndThePlayerWithTheChallengesShown_ResumeGoesOn()
    {
        Load();
        GameManager.Instance.StartSession();
        List<TrackingEvent> pause = Listen(EventType.PAUSE_GAME), resume = Listen(EventType.RESUME_GAME);
        Put(4, 20);
        Game.Do("wait", "2"); // the guards stand on their first patrol step
        Game.Do("click", "Pause");
        Assert.Equal((int)PanelName.PauseMenu, Screen);
        Assert.Single(pause);
        Assert.Equal(3, UIGameplayController.Instance.m_Screens[2].GetComponentsInChildren<Text>().Count(t => t.name == "m_Description" && t.text != ""));
        Enemy guard = Guard<Enemy>(21);
        Vector3 at = guard.CurrentGridCase;
        // A tap and 4 s of waiting while paused move neither the guard nor the player.
        Game.Do("tap");
        Game.Do("wait", "4");
        Assert.Equal(at, guard.CurrentGridCase);
        Assert.Equal(new Vector3(4, 0, 20), Case);

        // After Resume the same tap moves the player to (4, 21), and the guard leaves the case it
        // held.
        Game.Do("click", "Resume");
        Game.Do("tap");
        Game.Do("wait", "3");
        Assert.Single(resume);
        Assert.NotEqual(at, guard.CurrentGridCase);
        Assert.Equal(new Vector3(4, 0, 21), Case);
    }

    [Fact]
    public void Job15_TheContinueAdLetsThePlayerPlayOnCamouflaged_ASecondCatchEndsTheRun()
    {
        Load();
        GameManager.Instance.StartSession();
        // (0, 23) is open ground in the row-23 guard's patrol, so within 4 s he is caught and the
        // continue panel shows.
        Put(0, 23);
        Game.Do("wait", "4");
        Assert.Equal((int)PanelName.Continue, Screen);
        Assert.True(PanelContinue.Instance.IsActive);
        // After Continue and a 1.5 s wait the player is back in play: uncaged, on the in-game
        // screen and camouflaged.
        Game.Do("click", "Continue");
        Game.Do("wait", "1.5");
        Assert.False(GameManager.Instance.GameIsOver);
        Assert.False(FXManager.Instance.cage.activeSelf);
        Assert.Equal((int)PanelName.InGame, Screen);
        Assert.Equal(MovableState.HIDDEN, PlayerControl.Instance.CamouflageState);
        Game.Do("tap");
        Assert.Equal(new Vector3(0, 0, 24), Case);

        // From z24 the swipes go 23, 24, 23, 24, 23, ending in the guard's row again.
        foreach (string d in new[] { "down", "up", "down", "up", "down" })
        {
            Game.Do("swipe", d); // the camouflage lasts 5 moves
        }
        // With the camouflage spent, the row-23 guard catches him again within 8 s, and the run
        // goes straight to the game over screen, with no continue offered.
        Game.Do("wait", "8");
        Assert.True(GameManager.Instance.GameIsOver);
        Assert.Equal((int)PanelName.GameOver, Screen);
    }
}
