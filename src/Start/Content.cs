/*
 * Builds the game's level content in code and registers it by path. Register runs once and fills
 * the prefab table, Collection and TutorialMission. Collection holds the map sections generated
 * from the text layouts below, and the tutorial is followed by two mission packs. Section, Build
 * and MissionPrefab turn layouts into GameObjects: Build lays out ground, water, props, pickables
 * and guards cell by cell, and its callers run the section's height map and static map
 * initialization once all children exist. Prefab then looks objects up by the path Asset stored
 * them under. BuildFirstSections makes the scene's own start sections, which never pass through
 * Asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The level content the game loads by name: sections built from text layouts, missions, pickable and effect prefabs.
// Layout rows run along z (first row first), 9 cells for x = -4..4:
// . ground, ~ water, space hole, # obstacle, o low obstacle, b bush, h water hiding spot, B breakable wall, H raised block,
// E A N C S T W w R guards (Enemy, Armadillo, Narcoleptic, Chest, Shinobi, Statue, Watchtower, Water, Crow),
// * orb, $ chest, d daily magic chest, P power-up, a f c s traps (alarm, burning, confusion, slow down), K mission key,
// 1..6 tutorial hint zone (whole row), Z tutorial end zone (whole row).
public static class Content
{
    /// <summary>
    /// The order is relied on elsewhere: GameplayScene picks the special ability at the same index
    /// as the last used costume, and the lottery offers every costume but the first.
    /// </summary>
    public static readonly string[] Costumes = { "Shino", "Hood", "Kunoichi", "Samfi", "Wolf" };
    /// <summary>
    /// Stays null until Register has finished its prefab registration, and Register uses it as its
    /// done flag.
    /// </summary>
    public static MapSectionCollection Collection;
    public static Mission TutorialMission;
    static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

    public static GameObject Prefab(string path)
    {
        // Throws KeyNotFoundException for a path Register never stored, so Register must run
        // before any lookup.
        return s_Prefabs[path];
    }

    static GameObject Asset(string path, GameObject go)
    {
        // Kit.FillAll is applied before the object is registered and stored, so both stores get
        // the filled object; the indexer assignment makes a second registration of the same path
        // replace the entry instead of throwing.
        Kit.FillAll(go);
        Resources.Register(path, go);
        s_Prefabs[path] = go;
        return go;
    }

    /// <summary>
    /// Each difficulty's base layout has ten rows of nine cells; Register clones these before
    /// adding river water, so the static arrays themselves never change.
    /// </summary>
    static readonly string[] Easy = {
        ".........", "....*....", "..b...#..", "E...b....", ".........",
        "..*...o..", "...~~....", "....$....", ".P.......", "........." };
    static readonly string[] Medium = {
        ".........", "..B#.....", "A..~*....", "....b..a.", "..~~w~...",
        "...~~....", "N....H...", "..*....s.", ".o..P.$..", "........." };
    static readonly string[] Hard = {
        ".........", "S.....#..", "...h.....", "..~~~..c.", "T.....*..",
        ".....f...", "C...b....", "..W......", "...$..B..", "........." };
    static readonly string[] Extreme = {
        ".........", "R...*....", "...b..#..", "E.......a", "..o......",
        ".....b...", "E...*....", "......s..", "..$......", "........." };
    /// <summary>
    /// All ground; shop, orb bonus and transition sections use it.
    /// </summary>
    static readonly string[] Plain = {
        ".........", ".........", ".........", ".........", ".........",
        ".........", ".........", ".........", ".........", "........." };
    public static void Register()
    {
        // Collection is assigned only after the prefabs are registered, so a call after a full run
        // returns here and builds nothing twice.
        if (Collection != null)
        {
            return;
        }
        Asset("PICKABLES/Orb Score", Orb(Kit.Root("Orb Score"), 1, 10));
        // The bomb blasts 2 cases around it and makes a MEDIUM sound, which by the SoundLoudness
        // values is heard 5 cases away.
        GameObject bomb = Kit.Root("Bomb");
        Kit.Make<ParticleSystem>("Explosion", bomb.transform);
        Bomb b = bomb.AddComponent<Bomb>();
        b.BlastRadius = 2;
        b.BombLoudness = SoundLoudness.MEDIUM;
        Asset("Bomb", bomb);
        // Of the three step prefabs only the plain patrol step stays when reached; the temporary
        // and armadillo steps are built with RemoveStepOnArrivel set.
        Asset("Patrol Step", Step(Kit.Root("Patrol Step"), false));
        Asset("Temporary Patrol Step", Step(Kit.Root("Temporary Patrol Step"), true));
        Asset("Armadillo Step", Step(Kit.Root("Armadillo Step"), true));
        Asset("Ninja Log", Kit.Root("Ninja Log"));
        Asset("PLAYER CLONE", Clone());
        // art with the marker components the height map skips
        foreach (string theme in new[] { "", " Dark", " Snow", " Mystic" })
        {
            // Six cliff variants per theme, named like Undeground 1x1 3 Snow; the empty suffix
            // gives the default theme's set.
            for (int i = 1; i <= 6; i++)
            {
                GameObject cliff = Kit.Root("Undeground 1x1 " + i + theme);
                cliff.AddComponent<UndegroundCliff>();
                Asset("UNDEGROUND/" + cliff.name, cliff);
            }
        }
        foreach (string cascade in new[] { "Begin", "End", "Begin Mystic", "End Mystic" })
        {
            GameObject fall = Kit.Root("Cascade Block " + cascade);
            fall.AddComponent<Cascade>();
            Asset("GROUND BLOCKS/" + fall.name, fall);
        }

        // The collection ends up with 13 generated sections plus the specials: four river variants
        // each for EASY, MEDIUM and HARD, one for EXTREME, a shop and an orb section per
        // difficulty, and a transition into each difficulty above EASY.
        Collection = ScriptableObject.CreateInstance<MapSectionCollection>();
        Collection.Sections = new List<MapSection>();
        string[][] layouts = { Easy, Medium, Hard, Extreme };
        for (int d = 0; d < 4; d++)
        {
            SectionType type = (SectionType)d;
            // river is a two-bit mask: bit 1 puts a river on the section's end half, bit 2 on its
            // start half; EXTREME only gets mask 0.
            for (int river = 0; river < (d == 3 ? 1 : 4); river++)
            {
                // Cloned so the water edits go into a fresh array; strings are immutable, so a
                // shallow copy is enough.
                string[] rows = (string[])layouts[d].Clone();
                for (int z = 0; z < rows.Length; z++)
                {
                    // && binds before ||, so this reads (end bit and z from 5) or (start bit and z
                    // below 5); the cell at index 7, x = 3, becomes water, and river 3 turns that
                    // column to water in all ten rows.
                    if ((river & 1) != 0 && z >= 5 || (river & 2) != 0 && z < 5)
                    {
                        rows[z] = rows[z].Substring(0, 7) + "~" + rows[z].Substring(8);
                    }
                }
                // Named like MEDIUM 2 and registered under SECTIONS/.
                MapSection s = Section("SECTIONS/", type + " " + river, type, rows);
                // The counts mirror the mask: river 2 gives RiverCountOnStart 1 and
                // RiverCountOnEnd 0, matching water only in rows 0 to 4.
                s.RiverCountOnEnd = river & 1;
                s.RiverCountOnStart = (river & 2) >> 1;
                Collection.Sections.Add(s);
            }
            MapSection shop = Section("SECTIONS/SPECIAL SECTIONS/", "Shop" + type, type, Plain);
            // The entrance sits on row 5, the middle of the ten-row plain layout.
            Entrance<ShopEntrancePlaceHolder>(shop.transform, 5);
            MapSection orbs = Section("SECTIONS/SPECIAL SECTIONS/", "Orb" + type, type, Plain);
            Entrance<OrbBonusEntrancePlaceHolder>(orbs.transform, 5).ParentSection = orbs;
            // Reflection finds the field by name, such as ShopEASY or OrbHARD; if
            // MapSectionCollection has no public field of that exact name, GetField returns null
            // and SetValue throws NullReferenceException.
            typeof(MapSectionCollection).GetField("Shop" + type).SetValue(Collection, shop);
            typeof(MapSectionCollection).GetField("Orb" + type).SetValue(Collection, orbs);
            if (d > 0)
            {
                // the transition into this difficulty: the theme fades over 20 cases, the teleport lands here
                MapSection t = Section("SECTIONS/SPECIAL SECTIONS/", "Transition " + (SectionType)(d - 1) + " to " + type, type, Plain, section =>
                {
                    // The lambda runs inside Section before the loop moves on, so it reads this
                    // iteration's d and type; theme indices equal difficulty ordinals because
                    // Build sets each section's theme to (MapThemes)type.
                    ThemeTransition theme = Kit.Make<ThemeTransition>("THEME TRANSITION", section);
                    theme.ThemeStart = d - 1;
                    theme.ThemeEnd = d;
                    // Teleports bought for this difficulty land on case (0, 2) of this transition
                    // section.
                    Kit.Make<TeleportEndPoint>("TELEPORT END POINT", section, Case(0, 2)).DifficultyEndPoint = type;
                });
                // The field name joins the two enum names without spaces, such as
                // TransitionEASYtoMEDIUM.
                typeof(MapSectionCollection).GetField("Transition" + (SectionType)(d - 1) + "to" + type).SetValue(Collection, t);
            }
        }

        // the tutorial and the mission packs (the second locked by keys)
        TutorialMission = MissionPrefab("MISSIONS/Tutorial", "tutorial", new[] {
            new[] { ".........", "1........", ".........", "..#...#..", "2##.#.##.", ".........", "3........", "..b......", ".........", "4........" },
            new[] { "5........", ".........", "....E....", "....b....", ".........", "6........", "...~~~...", ".........", ".........", "ZZZZZZZZZ" } });
        // One layout shared by every pack mission, with a chest guard, a statue guard, an orb and
        // the mission key K.
        string[] mission = { ".........", "..b...#..", "C...b....", "....*....", "..~~~....", ".........", ".T.......", ".........", "....K....", "........." };
        for (int p = 1; p <= 2; p++)
        {
            MissionPack pack = ScriptableObject.CreateInstance<MissionPack>();
            pack.name = "Pack " + p;
            pack.PackUniqueId = p.ToString();
            pack.PackName = "PACK " + p;
            // Pack 1 needs 0 keys and pack 2 needs 3.
            pack.KeysToUnlock = (p - 1) * 3;
            pack.PackArtwork = Kit.BlankSprite();
            for (int i = 0; i < 2; i++)
            {
                // Ids run like pack_2_mission_0, paths like Mission 2-1, and perfect times are 20
                // for the first mission and 30 for the second.
                pack.MissionIds.Add("pack_" + p + "_mission_" + i);
                pack.MissionPaths.Add("Mission " + p + "-" + (i + 1));
                pack.MissionPerfectTimes.Add(20 + 10 * i);
                // The prefab path joins the pack's PrefabPath with the mission path, and the
                // pack's perfect time overrides the 30 MissionPrefab sets.
                MissionPrefab(pack.PrefabPath + pack.MissionPaths[i], pack.MissionIds[i], new[] { mission }).TimeForPerfect = pack.MissionPerfectTimes[i];
            }
            Collection.MissionPacks.Add(pack);
        }
    }

    static Vector3 Case(int x, int z)
    {
        // Converts a layout cell to a world position at grid height 0; every builder here places
        // objects through it.
        return GridElement.GetRealWorldPositionFromGridCase(x, 0, z);
    }

    // a section: GROUND blocks and its GroundLayout, the children of each cell, baked as the editor did (heights, case types, movables)
    public static MapSection Section(string folder, string name, SectionType type, string[] rows, Action<Transform> extra = null)
    {
        // The extra children are added before Asset and before initialization, so the baked height
        // map, static map and movables include them.
        GameObject go = Kit.Root(name);
        MapSection s = Build(go, type, rows);
        if (extra != null)
        {
            extra(go.transform);
        }
        Asset(folder + name, go);
        s.InitializeHeightMapAndStaticMapAndActiveMovables();
        return s;
    }

    static MapSection Build(GameObject go, SectionType type, string[] rows)
    {
        Transform t = go.transform;
        MapSection s = go.AddComponent<MapSection>();
        s.m_SectionType = type;
        s.m_SectionTheme = (MapThemes)type;
        // The theme follows the difficulty by ordinal: EASY gets NORMAL, MEDIUM NIGHT, HARD SNOW,
        // EXTREME MYSTIC.
        s.SectionLength = rows.Length;
        s.GROUND = Kit.Go("GROUND", t).transform;
        Transform pickables = Kit.Go("PICKABLES", t).transform;
        s.m_GroundLayoutToBuild = new GroundLayout();
        // The ground layout is column first: rows[i] is the column at x = i - 4 and its cells run
        // along z, transposed from the text rows.
        s.m_GroundLayoutToBuild.rows = new GroundLayout.rowData[9];
        for (int x = 0; x < 9; x++)
        {
            s.m_GroundLayoutToBuild.rows[x].cells = new GroundType[rows.Length];
        }
        for (int z = 0; z < rows.Length; z++)
        {
            for (int i = 0; i < 9; i++)
            {
                // Each text row must hold at least 9 characters, or indexing throws
                // IndexOutOfRangeException.
                char c = rows[z][i];
                int x = i - 4;
                Vector3 pos = Case(x, z);
                bool water = c == '~' || c == 'w' || c == 'h';
                // Holes become X and the three water characters W; everything else, raised blocks
                // H and guards included, counts as G ground.
                s.m_GroundLayoutToBuild.rows[i].cells[z] = c == ' ' ? GroundType.X : water ? GroundType.W : GroundType.G;
                if (c != ' ')
                {
                    // Holes get no block; every other cell gets one 9 units below the case
                    // position.
                    Kit.Go("Block " + x + " " + z, s.GROUND, pos + new Vector3(0, -9, 0));
                }
                if (water)
                {
                    // Water hiding spots h and water guards w also stand on a WaterCase.
                    Kit.Make<WaterCase>("Water", t, pos);
                }
                switch (c)
                {
                    case '#': Kit.Make<Obstacle>("Obstacle", t, pos); break;
                    case 'o': Kit.Make<Obstacle_Low>("Obstacle Low", t, pos); break;
                    case 'b': Kit.Make<HidingPlace>("Bush", t, pos); break;
                    case 'h': Kit.Make<HidingPlaceWater>("Water Hiding Spot", t, pos); break;
                    case 'H': Kit.Make<SpecialHeightBlock>("Raised Block", t, pos).AdditionalHeight = 4; break;
                    case 'B': Wall(t, pos); break;
                    case '*': Orb(Kit.Go("Orb", pickables, pos), 1, 10); break;
                    case '$': Trigger<Pickable_Chest>("Chest", pickables, pos); break;
                    // The magic chest is paired with an Orb If Unavailable object on the same
                    // case.
                    case 'd': Trigger<Pickable_DailyReward>("Magic Chest", pickables, pos).Orb_IfUnavailableGO = Kit.Go("Orb If Unavailable", pickables, pos); break;
                    case 'K': Trigger<MissionKey>("Mission Key", t, pos); break;
                    case 'P':
                        PowerUpPlaceHolder pu = Trigger<PowerUpPlaceHolder>("Power Up", t, pos);
                        // ForcePowerUpType is set only for power-ups in EASY sections.
                        pu.ForcePowerUpType = type == SectionType.EASY;
                        break;
                    case 'a': Kit.Make<Trap_AlertEnemies>("Trap Alarm", t, pos); break;
                    case 'f': Kit.Make<Trap_Burning>("Trap Burning", t, pos); break;
                    case 'c': Kit.Make<Trap_Confusion>("Trap Confusion", t, pos); break;
                    case 's': Kit.Make<Trap_SlowDown>("Trap Slow Down", t, pos); break;
                    // Z makes a whole-row trigger, so only the row's first cell builds it; a row
                    // of nine Zs yields one end zone.
                    case 'Z': if (i == 0) Row<TutoEndZone>("Tuto End", t, z); break;
                    default:
                        if (c >= '1' && c <= '6')
                        {
                            // The digit gives both the tutorial index and the message index, so
                            // '3' sets both to 3; unlike Z, every digit cell makes its own zone,
                            // and the layouts put each digit in column 0 only.
                            TutoZone zone = Row<TutoZone>("Tuto " + c, t, z);
                            zone.tutoIndex = c - '0';
                            zone.tutoMessageIndex = c - '0';
                        }
                        else if ("EANCSTWwR".IndexOf(c) >= 0)
                        {
                            // Guard letters go to Guard with their x and z; any other character,
                            // such as '.', leaves only the ground block.
                            Guard(c, t, x, z);
                        }
                        break;
                }
            }
        }
        return s;
    }

    static T Trigger<T>(string name, Transform parent, Vector3 pos) where T : Component
    {
        GameObject go = Kit.Go(name, parent, pos);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // A 4 by 4 by 4 trigger, the same size as the player's box collider.
        box.size = new Vector3(4, 4, 4);
        // The component is added after its trigger collider, so the collider already exists when
        // the component wakes.
        return go.AddComponent<T>();
    }

    // a trigger across the whole row z
    static T Row<T>(string name, Transform parent, int z) where T : Component
    {
        T c = Trigger<T>(name, parent, Case(0, z));
        // Stretched to 81 along x, 9 high and 8 deep, centred at x = 0 on row z so it reaches
        // across the row.
        c.GetComponent<BoxCollider>().size = new Vector3(81, 9, 8);
        return c;
    }

    // a shop across row z: the entrance and its SHOPKEEPER
    static T Entrance<T>(Transform section, int z) where T : Component
    {
        Transform shop = Kit.Go("SHOP", section, Case(0, z)).transform;
        Kit.Go("SHOPKEEPER", shop, new Vector3(36, 0, 9));
        // Returns the entrance component so callers can set its fields, as the orb section sets
        // ParentSection.
        return Row<T>("ENTRANCE", shop, 0);
    }

    static GameObject Orb(GameObject go, int money, int score)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        Pickable p = go.AddComponent<Pickable>();
        // Each orb gives 1 money and 10 score; the same setup serves the Orb Score prefab and the
        // layout orbs.
        p.MoneyAddedOnPickup = money;
        p.ScoreAddedOnPickup = score;
        return go;
    }

    static void Wall(Transform section, Vector3 pos)
    {
        Breakable b = Kit.Make<Breakable>("Breakable Wall", section, pos);
        b.ActorType = ActorType.BREAKABLE;
        // The debris particle system is a child of the wall and is its breaking effect.
        b.m_BreakingEffect = Kit.Make<ParticleSystem>("Debris", b.transform);
    }

    static GameObject Step(GameObject go, bool temporary)
    {
        MovablePathStep step = go.AddComponent<MovablePathStep>();
        // Temporary steps are removed when reached; every step waits once, with an action duration
        // of 1.
        step.RemoveStepOnArrivel = temporary;
        step.ActionDuration = 1;
        step.m_ActionsOnStepReached.Add(MovementDirection.WAIT);
        return go;
    }

    /// <summary>
    /// Maps layout letters to guard components; Guard casts each added component to Enemy, so a
    /// type here not derived from Enemy throws InvalidCastException.
    /// </summary>
    static readonly Dictionary<char, Type> s_Guards = new Dictionary<char, Type> {
        { 'E', typeof(Enemy) }, { 'A', typeof(EnemyArmadillo) }, { 'N', typeof(EnemyNarcoleptic) }, { 'C', typeof(EnemyChest) },
        { 'S', typeof(EnemyShinobi) }, { 'T', typeof(EnemyStatue) }, { 'W', typeof(EnemyWatchtower) }, { 'w', typeof(EnemyWater) }, { 'R', typeof(EnemyCrow) } };

    // a guard with its BODY, its field of view (three cases ahead) and its patrol steps in the section
    static void Guard(char kind, Transform section, int x, int z)
    {
        GameObject go = Kit.Go(s_Guards[kind].Name, section, Case(x, z));
        Enemy e = (Enemy)go.AddComponent(s_Guards[kind]);
        e.ActorType = ActorType.ENEMY;
        // Only W, R and C get their own enemy type, with C counted as ARMORED; every other guard,
        // the armadillo included, is NORMAL.
        e.m_EnemyType = kind == 'W' ? EnemyType.WATCHTOWER : kind == 'R' ? EnemyType.CROW : kind == 'C' ? EnemyType.ARMORED : EnemyType.NORMAL;
        e.m_Body = Kit.Go("BODY", go.transform);
        Kit.Make<ParticleSystem>("walking ground particles", e.m_Body.transform);
        Kit.Go("BODY Rolled", e.m_Body.transform);
        Kit.Go("BODY Standing", e.m_Body.transform);
        DetectionField field = Kit.Make<DetectionField>("FIELD OF DETECTION", go.transform);
        DetectionFieldCase previous = null;
        // The three detection cases sit at Case(0, 1) to Case(0, 3) under the field and are
        // chained: the first goes into FirstRow, each later one into the previous case's
        // m_DetectionChildren, making one line ahead.
        for (int i = 1; i <= 3; i++)
        {
            // The water guard w uses the water variant of every detection case.
            DetectionFieldCase c = kind == 'w' ? Kit.Make<DetectionFieldCaseWater>("Case " + i, field.transform, Case(0, i)) : Kit.Make<DetectionFieldCase>("Case " + i, field.transform, Case(0, i));
            if (previous == null)
            {
                field.FirstRow.Add(c);
            }
            else
            {
                previous.m_DetectionChildren.Add(c);
            }
            previous = c;
        }
        e.m_FieldOfDetection = field;
        // Chest, statue, watchtower and crow guards get no patrol steps.
        if ("CTWR".IndexOf(kind) < 0)
        {
            // The second step is two cases toward the middle, which keeps it inside x -4..4: a
            // guard at -4 patrols to -2, one at 3 to 1, one at 0 to 2.
            int other = x <= 0 ? x + 2 : x - 2;
            // Both steps are children of the section, not of the guard, so they do not move when
            // the guard does.
            e.PatrolSteps.Add(Step(Kit.Go("Patrol Step", section, Case(x, z)), false).GetComponent<MovablePathStep>());
            e.PatrolSteps.Add(Step(Kit.Go("Patrol Step", section, Case(other, z)), false).GetComponent<MovablePathStep>());
        }
    }

    // a mission prefab: a Mission holding its sections one after the other
    static Mission MissionPrefab(string path, string id, string[][] sections)
    {
        // The root takes the last path segment as its name, so MISSIONS/Tutorial gives Tutorial.
        GameObject go = Kit.Root(path.Substring(path.LastIndexOf('/') + 1));
        Mission m = go.AddComponent<Mission>();
        m.m_MissionUniqueID = id;
        m.TimeForPerfect = 30;
        for (int i = 0; i < sections.Length; i++)
        {
            // Each section starts 10 cases further along z, matching the ten-row layouts, so
            // section i begins at z = 10 i.
            GameObject s = Kit.Go("Section " + i, go.transform, Case(0, i * 10));
            // Mission sections go through Build, not Section, so they are stored only inside the
            // mission prefab and are always EASY.
            m.SectionsInMission.Add(Build(s, SectionType.EASY, sections[i]));
        }
        Asset(path, go);
        // As in Section, initialization runs after Asset, once the whole prefab has been filled.
        foreach (MapSection s in m.SectionsInMission)
        {
            s.InitializeHeightMapAndStaticMapAndActiveMovables();
        }
        return m;
    }

    // the stunt double PU_Clone spawns
    static GameObject Clone()
    {
        GameObject go = Kit.Root("PLAYER CLONE");
        // Tagged Player like the real player.
        go.tag = "Player";
        go.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        PlayerClone clone = go.AddComponent<PlayerClone>();
        clone.m_Body = Kit.Go("BODY", go.transform);
        clone.m_Costume = Kit.Make<CharacterCostume>("Clone Costume", clone.m_Body.transform);
        clone.m_Costume.ItemUniqueId = "clone";
        return go;
    }

    // the scene's first sections: the start gate (a breakable wall the player breaks to start), then the teleport shop
    public static List<MapSection> BuildFirstSections(Transform sections, bool missionMode)
    {
        List<MapSection> first = new List<MapSection>();
        // Row 4 is a wall of obstacles whose only gap is the breakable B at x = 0, between the
        // player's start on row 1 and the rest of the run.
        string[] start = { ".........", ".........", ".........", ".........", "####B####", ".........", ".........", ".........", ".........", "........." };
        first.Add(Build(Kit.Go("START", sections), SectionType.EASY, start));
        if (!missionMode)
        {
            // Mission mode keeps only the start gate; the endless run adds the teleport section 10
            // cases further on.
            GameObject teleport = Kit.Go("TELEPORT", sections, Case(0, 10));
            // It holds only a daily magic chest at x = 2, z = 2, with the teleport shop across row
            // 5.
            first.Add(Build(teleport, SectionType.EASY, new[] { ".........", ".........", "......d..", ".........", ".........", ".........", ".........", ".........", ".........", "........." }));
            Entrance<TeleportEntrancePlaceHolder>(teleport.transform, 5);
        }
        foreach (MapSection s in first)
        {
            // These sections never go through Asset, so FillAll and initialization run here
            // directly.
            Kit.FillAll(s.gameObject);
            s.InitializeHeightMapAndStaticMapAndActiveMovables();
        }
        return first;
    }
}
