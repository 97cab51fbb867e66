/*
 * Builds a gameplay scene in code, for the endless run or for mission mode. It creates the
 * managers, the map fed by Content's collection, the player with costumes and abilities, and the
 * camera, and then calls GameplayUI for the canvas. Content.Register must have run first, since
 * the map and the pack fallback read Content.Collection. LaunchedPack carries the pack picked on
 * mission select into the next Build. Each root is handed to Kit.FillAll only at the end, after
 * all its children exist.
 */
using System.Collections.Generic;
using UnityEngine;

// "Gameplay_Seamless" (endless run) and "Gameplay_Mission" (tutorial and missions): managers, map, player, camera and UI.
public static class GameplayScene
{
    /// <summary>
    /// Stays null until a mission button sets it; Build then falls back to the first pack.
    /// </summary>
    public static MissionPack LaunchedPack; // the pack whose mission the mission select launched

    public static void Build(bool missionMode)
    {
        GameObject managers = new GameObject("MANAGERS");
        Transform m = managers.transform;
        Kit.Make<EventManager>("EventManager", m);
        Kit.Make<GameManager>("GameManager", m);
        ChallengesManager.Instance.enabled = true; // made once, kept across scenes (DontDestroyOnLoad): its challenges count from the first run
        Kit.Go("SoundManager", m, typeof(AudioSource), typeof(SoundManager));
        Kit.Go("BackgroundMusicManager", m, typeof(AudioSource), typeof(BackgroundMusicManager));
        AudioSource ambiance = Kit.Go("AmbiantSound", m, typeof(AudioSource), typeof(AmbiantSound)).GetComponent<AudioSource>();
        ambiance.clip = Kit.Clip("Ambiance");
        ambiance.loop = true;
        Kit.Make<TimeManager>("TimeManager", m);
        Kit.Make<PowerUpManager>("PowerUpManager", m);
        LongRunManager longRun = Kit.Make<LongRunManager>("LongRunManager", m);
        // One bonus per LongRunBonusType, each giving 0.01 per orb from a base of 0, capped at 50,
        // or 300 for the magic chest: 250 orbs give 2.5, the 50 cap is reached at 5000 orbs and
        // the 300 cap at 30000.
        foreach (LongRunBonusType t in System.Enum.GetValues(typeof(LongRunBonusType)))
        {
            longRun.ExistingBonuses.Add(new LongRunBonus { Type = t, BaseReward = 0, RewardPerOrb = 0.01f, MaxReward = t == LongRunBonusType.MAGIC_CHEST_BOOST ? 300 : 50 });
        }
        PerformanceManager performance = Kit.Make<PerformanceManager>("PerformanceManager", m);
        Kit.Make<DEBUG_KeyboardShortcuts>("DEBUG_KeyboardShortcuts", m);
        Kit.Make<AWSTESTER>("AWSTESTER", m);

        ThemeManager theme = Kit.Make<ThemeManager>("ThemeManager", m);
        // Four entries per list, one for each MapThemes value, so each list is indexed by theme.
        for (int i = 0; i < 4; i++)
        {
            theme.m_Suns.Add(Kit.Make<Light>("Sun " + i, theme.transform));
            theme.m_SunsLightIntensity.Add(1f);
            theme.m_BackgroundMaterials.Add(Kit.BlankMaterial());
            theme.m_ParticleSystems.Add(Kit.Make<ParticleSystem>("Weather " + i, theme.transform));
            theme.m_BackgroundGO.Add(Kit.Go("Background " + i, theme.transform));
        }
        performance.LightsInScene.AddRange(theme.m_Suns); // the scene's lights are the themes' suns

        // the map: first sections (start gate), the SECTIONS the endless run spawns into, the mission decors
        GameObject map = new GameObject("MAP");
        MapManager mapManager = map.AddComponent<MapManager>();
        mapManager.MISSION_MODE = missionMode;
        mapManager.m_CollectionOfSections = Content.Collection;
        // When LaunchedPack is null this reads the first pack, which needs Content.Register to
        // have filled Collection.
        mapManager.AllMissionsPack = LaunchedPack ?? Content.Collection.MissionPacks[0];
        // The tutorial is the starting mission.
        mapManager.CurrentMission = Content.TutorialMission;
        Transform sections = Kit.Go("SECTIONS", map.transform).transform;
        mapManager.FirstSections = Content.BuildFirstSections(sections, missionMode);
        Kit.Make<DEBUG_ThemeEnforcer>("DEBUG_ThemeEnforcer", null); // after the map: its theme shows over MapManager's

        // the player with its body, costumes, special ability and effects
        GameObject player = new GameObject("PLAYER");
        player.tag = "Player";
        // Grid case (0, 1), row 1 of START, before the wall on row 4.
        player.transform.position = GridElement.GetRealWorldPositionFromGridCase(0, 0, 1);
        BoxCollider box = player.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 4, 4);
        PlayerControl pc = player.AddComponent<PlayerControl>();
        pc.m_Body = Kit.Go("BODY", player.transform);
        Kit.Make<ParticleSystem>("walking ground particles", pc.m_Body.transform);
        List<CharacterCostume> costumes = new List<CharacterCostume>();
        foreach (string id in Content.Costumes)
        {
            CharacterCostume c = Kit.Make<CharacterCostume>(id, pc.m_Body.transform);
            c.ItemUniqueId = id;
            Kit.Make<MeshRenderer>("Mesh", c.transform);
            // Only the first costume, Shino, starts active; the others stay hidden.
            c.gameObject.SetActive(costumes.Count == 0);
            costumes.Add(c);
        }
        pc.m_Costume = costumes[0];
        // m_SpecialAbility is the inspector's and no code changes it: the scene gives the ability of the costume last used
        SA_ThrowBomb bomb = Kit.Make<SA_ThrowBomb>("THROW BOMB", player.transform);
        bomb.m_BombGameObject = Content.Prefab("Bomb");
        SA_MorphBush bush = Kit.Make<SA_MorphBush>("MORPH BUSH", player.transform);
        bush.morphDuration = 5;
        SA_SlowTime slow = Kit.Make<SA_SlowTime>("SLOW TIME", player.transform);
        slow.slowDuration = 5;
        SA_MorphEnemy morph = Kit.Make<SA_MorphEnemy>("MORPH ENEMY", player.transform);
        morph.morphDuration = 5;
        morph.m_SelfGameObject = morph.gameObject;
        morph.abilityBodyRoot = morph.transform;
        morph.alternativeBody = Kit.Go("ENEMY BODY", morph.transform);
        // Abilities follow Content.Costumes order: Shino bomb, Hood bush, Kunoichi teleport, Samfi
        // slow time, Wolf morph enemy.
        SpecialAbility[] abilities = { bomb, bush, Kit.Make<SA_Teleport>("TELEPORT", player.transform), slow, morph };
        foreach (SpecialAbility ability in abilities)
        {
            // Every ability starts inactive.
            ability.gameObject.SetActive(false);
            TargetAbility target = ability as TargetAbility;
            if (target == null)
            {
                continue;
            }
            // the aim cases wake with the ability, before TargetAbility checks them
            Transform aim = Kit.Go("AVAILABLE CASES", ability.transform).transform;
            // Aim cases cover every case within Manhattan distance 2 except the player's own: 4 at
            // distance 1 and 8 at distance 2, 12 in all.
            for (int x = -2; x <= 2; x++)
            {
                for (int z = -2; z <= 2; z++)
                {
                    if ((x != 0 || z != 0) && Mathf.Abs(x) + Mathf.Abs(z) <= 2)
                    {
                        AimCase a = Kit.Make<AimCase>("Aim " + x + " " + z, aim, GridElement.GetRealWorldPositionFromGridCase(x, 0, z));
                        a.gameObject.AddComponent<BoxCollider>().size = new Vector3(9, 1, 9);
                        target.AimCases.Add(a);
                    }
                }
            }
        }
        // GetString returns an empty string for a missing key, IndexOf gives -1 for that or any
        // unknown id, and Mathf.Max turns -1 into 0, the bomb.
        pc.m_SpecialAbility = abilities[Mathf.Max(0, System.Array.IndexOf(Content.Costumes, PlayerPrefs.GetString("lastCostumeUsedId")))];

        // the camera following the player
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // The camera sits 80 up and 50 back, pitched 55 degrees, and follows x and z with x held
        // between -18 and 18.
        cam.transform.position = new Vector3(0, 80, -50);
        cam.transform.eulerAngles = new Vector3(55, 0, 0);
        Camera camera = cam.AddComponent<Camera>();
        FollowGameObject follow = cam.AddComponent<FollowGameObject>();
        follow.FollowX = true;
        follow.FollowZ = true;
        follow.FollowXBoundaries = new Vector2(-18, 18);
        ScreenshotManager shots = Kit.Make<ScreenshotManager>("ScreenshotManager", m);
        shots.ScreenshotCamera = Kit.Make<Camera>("ScreenshotCamera", shots.transform);
        // Screenshots render into a 512 by 512 texture with a 24-bit depth buffer.
        shots.ScreenshotCamera.targetTexture = new RenderTexture(512, 512, 24);

        LotteryManager lottery = Kit.Make<LotteryManager>("LotteryManager", m);
        // Every costume but the first is a lottery prize, four of the five.
        lottery.unlockables = new List<Unlockable>(costumes.GetRange(1, costumes.Count - 1));

        // The UI is built before the FillAll calls below, and it runs FillAll on its own root.
        GameplayUI.Build(costumes, player.transform, camera, missionMode);

        Kit.FillAll(managers);
        Kit.FillAll(map);
        Kit.FillAll(player);
        Kit.FillAll(cam);
    }
}
