/*
 * Keeps per-cell lookup caches for one strip of ground that is AmplitudeX cells wide and
 * SectionLength cells long, and switches the strip on or off as the player moves along z.
 * InitializeHeightMapAndStaticMapAndActiveMovables sets the z offset, builds the height map from
 * the GROUND children, collects SpecialCase, Breakable and Interactable children and then builds
 * the case-type cache. GetCaseHeight and GetCaseType read both caches through the same index
 * formula. BuildGroundFromGroundLayout replaces GROUND with blocks instantiated from
 * m_GroundLayoutToBuild and then reruns that initialization. The optimization methods walk the
 * built blocks to group flat ground into squares.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MapSection : Snappable
{
    #region SECTION

    /// <summary>
    /// Rows index the x column across the section, centred by -rows/2 when built, and cells index z
    /// along it; building sets SectionLength to row 0's cell count.
    /// </summary>
    public GroundLayout m_GroundLayoutToBuild;
    /// <summary>
    /// Top block instantiated for each G cell, indexed [row, cell]; other cells stay null. Only
    /// BuildGroundFromGroundLayout fills it, so the optimization methods need that build to have
    /// run first.
    /// </summary>
    GameObject[,] m_GroundLayoutDone;

    public SectionType m_SectionType; // difficulty
    public MapThemes m_SectionTheme;

    /// <summary>
    /// Cells along z; both caches hold AmplitudeX * SectionLength entries, so it must match the
    /// ground when they are built.
    /// </summary>
    public int SectionLength = 10;
    public int RiverCountOnStart;
    public int RiverCountOnEnd;

    /// <summary>
    /// Rebuilt from children at initialization; members carrying an Enemy have their path paused or
    /// resumed when the section toggles.
    /// </summary>
    public List<Interactable> ActiveMovingObjects = new List<Interactable>();

    public List<SpecialCase> SpecialCases = new List<SpecialCase>();
    public List<Breakable> BreakableCases = new List<Breakable>();

    /// <summary>
    /// One entry per cell, laid out as GetCacheIndexFromCasePosition computes.
    /// </summary>
    public CaseType[] m_CachedStaticObstacle;

    /// <summary>
    /// Parent of the ground blocks; looked up by the child name "GROUND" when left unassigned.
    /// </summary>
    public Transform GROUND;
    public bool SectionIsFlatByDefault = true;
    /// <summary>
    /// World y of the ground block in each cell, or 999 where no block was found.
    /// </summary>
    public float[] m_HeightMap;
    #region maps indexes calculus
    /// <summary>
    /// World z of the section's start, truncated to int; CacheStaticMap subtracts it to turn global
    /// grid z into local z.
    /// </summary>
    public int m_GlobalMapZOffset;
    public int GlobalMapOffset
    {
        get { return m_GlobalMapZOffset; }
        set { m_GlobalMapZOffset = value; }
    }

    /// <summary>
    /// Writes the same type into every cell of one layout row, so it sets one x column along the
    /// whole section, not one z slice.
    /// </summary>
    public void fillRow(int index, GroundType t)
    {
        for (int i = 0; i < m_GroundLayoutToBuild.rows[index].cells.Length; i++)
        {
            m_GroundLayoutToBuild.rows[index].cells[i] = t;
        }
    }
    #endregion
    #endregion

    #region MONOBEHAVIOUR
    GameObject m_SelfGameObject;
    void Start()
    {
        // Cached for CheckIfImportantOrDestroyed, which cannot run before this assignment.
        m_SelfGameObject = gameObject;
        // Every MOVE event re-evaluates visibility; the listener is removed in OnDestroy and
        // PrepareDestroySection.
        EventManager.Instance.Listen(EventType.MOVE, ForceCheckPlayerPosition);
    }

    void OnDestroy()
    {
        EventManager.Instance.Forget(EventType.MOVE, ForceCheckPlayerPosition);
    }

    /// <summary>
    /// Lets a section stop reacting to MOVE before it is actually destroyed; OnDestroy calls Forget
    /// again afterwards.
    /// </summary>
    public void PrepareDestroySection()
    {
        EventManager.Instance.Forget(EventType.MOVE, ForceCheckPlayerPosition);
    }
    #endregion MONOBEHAVIOUR

    #region loading from json/map
    /// <summary>
    /// The event argument is ignored; only the player's cached grid case matters.
    /// </summary>
    public void ForceCheckPlayerPosition(TrackingEvent t)
    {


        CheckIfImportantOrDestroyed();
    }

    /// <summary>
    /// Three zones. With offset 20, SectionLength 10 and depth D, the section stays active while 20
    /// - D &lt;= player z &lt;= 30 + D. Below that it hides, above it hides and clears pickables,
    /// and inside it reappears. The activeSelf tests make each branch act only on a state change,
    /// so repeated MOVE events do not pause or resume enemies again.
    /// </summary>
    public void CheckIfImportantOrDestroyed()
    {
        if (PlayerControl.CachedGridCase.z < m_GlobalMapZOffset - MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
        {
            if (m_SelfGameObject.activeSelf)
            {
                m_SelfGameObject.SetActive(false);
                foreach (Interactable actives in ActiveMovingObjects)
                {
                    if (actives.GetComponent<Enemy>() != null)
                        actives.GetComponent<Enemy>().PausePath();
                }
            }

            // Player is far behind the section; pickables are kept because the player can still
            // reach them.
            return;
        }
        else if (PlayerControl.CachedGridCase.z > m_GlobalMapZOffset + SectionLength + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
        {
            if (m_SelfGameObject.activeSelf)
            {
                m_SelfGameObject.SetActive(false);
                foreach (Interactable actives in ActiveMovingObjects)
                {
                    if (actives.GetComponent<Enemy>() != null)
                        actives.GetComponent<Enemy>().PausePath();
                }

                // Pickables are removed only once the player has gone past the section, so they do
                // not reappear when the section is reactivated.
                if (transform.Find("PICKABLES") != null)
                {
                    foreach (Transform pickable in transform.Find("PICKABLES"))
                    {
                        Destroy(pickable.gameObject);
                    }
                }

            }

            return;
        }
        else if (!m_SelfGameObject.activeSelf)
        {
            // Reactivation happens only inside the window; enemies resume from where PausePath
            // left them.
            m_SelfGameObject.SetActive(true);

            foreach (Interactable actives in ActiveMovingObjects)
            {
                if (actives.GetComponent<Enemy>() != null)
                    actives.GetComponent<Enemy>().ResumePath();
            }
        }
    }


    /// <summary>
    /// The order matters: GROUND must exist before CacheHeightMap, and the SpecialCase and
    /// Breakable lists must be collected before CacheStaticMap reads them.
    /// </summary>
    public void InitializeHeightMapAndStaticMapAndActiveMovables()
    {
        if (GROUND == null)
            GROUND = transform.Find("GROUND");

        if (GROUND == null)
        {
            Debug.LogError(name + "You must fill the GROUND public reference. Aborting.");
            return;
        }

        // Truncates toward zero, e.g. 20.7 becomes 20.
        m_GlobalMapZOffset = (int)transform.position.z;
        CacheHeightMap();

        // Both lists are replaced rather than appended, so repeated initialization does not double
        // entries.
        SpecialCases = new List<SpecialCase>(transform.GetComponentsInChildren<SpecialCase>());
        BreakableCases = new List<Breakable>(transform.GetComponentsInChildren<Breakable>());
        CacheStaticMap();


        ActiveMovingObjects = new List<Interactable>(transform.GetComponentsInChildren<Interactable>());
    }

    #endregion

    #region big bad cache methods
    /// <summary>
    /// can use a Vector3 as input instead of x, y, z
    /// </summary>
    public float GetCaseHeight(Vector3 t)
    {
        // Each component is truncated toward zero, e.g. (-1.6, 0, 2.9) reads cell (-1, 0, 2).
        return GetCaseHeight((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// x is centred, from -AmplitudeX/2 to AmplitudeX/2 (-4..4 for 9), and z is local, from 0 to
    /// SectionLength-1. Cells outside that range report 999, the same value as a cell with no
    /// ground. y does not affect the index.
    /// </summary>
    public float GetCaseHeight(int x, int y, int z)
    {
        if (x < -AmplitudeX / 2 || x > AmplitudeX / 2)
        {
            return 999f;
        }

        if (z < 0 || z >= SectionLength)
        {
            return 999f;
        }

        // The cached block y plus one case height; a block built at y = -CaseScale.y reads as 0.
        return m_HeightMap[GetCacheIndexFromCasePosition(x, y, z)] + GridElement.CaseScale.y;
    }

    /// <summary>
    /// Static, so it is shared by every section; with an odd width of 9 the centred x range -4..4
    /// maps to index columns 0..8.
    /// </summary>
    public static int AmplitudeX = 9;
    /// <summary>
    /// can use a Vector3 as input instead of x, y, z
    /// </summary>
    public CaseType GetCaseType(Vector3 t)
    {
        return GetCaseType((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Same coordinate ranges as GetCaseHeight; anything outside the section reads as OBSTACLE, so
    /// the edges behave as walls.
    /// </summary>
    public CaseType GetCaseType(int x, int y, int z)
    {
        if (x < -AmplitudeX / 2 || x > AmplitudeX / 2)
        {
            return CaseType.OBSTACLE;
        }

        if (z < 0 || z >= SectionLength)
        {
            return CaseType.OBSTACLE;
        }


        return m_CachedStaticObstacle[GetCacheIndexFromCasePosition(x, y, z)];
    }

    public int GetCacheIndexFromCasePosition(Vector3 t)
    {
        return GetCacheIndexFromCasePosition((int)t.x, (int)t.y, (int)t.z);
    }


    /// <summary>
    /// Row-major by z with x shifted to start at 0. For example, (-4, _, 0) gives 0 and (4, _, 2)
    /// gives 4 + 4 + 18 = 26. y is ignored and there is no range test, so callers keep x and z in
    /// range.
    /// </summary>
    public int GetCacheIndexFromCasePosition(int x, int y, int z)
    {
        return (x + AmplitudeX / 2 + (z * AmplitudeX));
    }

    /// <summary>
    /// Resets every cell to FREE, stamps the SpecialCase cells, then stamps breakables last so that
    /// they override whatever was there.
    /// </summary>
    public void CacheStaticMap()
    {
        m_CachedStaticObstacle = new CaseType[AmplitudeX * SectionLength];


        for (int j = 0; j < AmplitudeX * SectionLength; j++)
        {
            m_CachedStaticObstacle[j] = CaseType.FREE;
        }

        int index;
        Vector3 pos;
        foreach (SpecialCase sc in SpecialCases)
        {

            foreach (Vector3 sccase in sc.OccupiedCases)
            {
                // Turns global grid z into local z, e.g. offset 20 with a case scale of 1 turns z
                // 23 into 3.
                pos = new Vector3(sccase.x, sccase.y, sccase.z - GlobalMapOffset / GridElement.CaseScale.z);

                // Cells of a special case that lie in a neighbouring section are skipped, so each
                // section records only its own part.
                if (pos.x < -AmplitudeX / 2 || pos.x > AmplitudeX / 2 || pos.z < 0 || pos.z >= SectionLength)
                {
                    continue;
                }


                index = GetCacheIndexFromCasePosition(pos);


                // FREE and WATER cells take the new type; any other type already present is kept
                // (first writer wins) and only a warning is logged.
                if (m_CachedStaticObstacle[index] == CaseType.FREE)
                {
                    m_CachedStaticObstacle[index] = sc.CaseType;
                }
                else if (m_CachedStaticObstacle[index] == CaseType.WATER)
                {
                    Debug.LogWarning("Overwriting WATER Case with " + sc.CaseType.ToString());
                    m_CachedStaticObstacle[index] = sc.CaseType;
                }
                else
                {
                    Debug.LogWarning("Warning : trying to overwrite casetype : " + m_CachedStaticObstacle[index].ToString() + " with " + sc.CaseType.ToString() + " pos " + sccase + " index is " + index + " with " + (AmplitudeX * SectionLength) + " cases");
                }
            }
        }

        foreach (Breakable bc in BreakableCases)
        {
            // Breakables use their current grid case, converted to local z like the special cases.
            pos = new Vector3(bc.CurrentGridCase.x, bc.CurrentGridCase.y, bc.CurrentGridCase.z - GlobalMapOffset / GridElement.CaseScale.z);

            if (pos.x < -AmplitudeX / 2 || pos.x > AmplitudeX / 2 || pos.z < 0 || pos.z >= SectionLength)
            {
                continue;
            }


            index = GetCacheIndexFromCasePosition(pos);
            m_CachedStaticObstacle[index] = CaseType.BREAKABLE;
        }
    }

    /// <summary>
    /// Takes section-local coordinates like GetCaseType, with no range test. Only a BREAKABLE cell
    /// is reset to FREE; any other type is left unchanged.
    /// </summary>
    public void FreeCase(int x, int y, int z)
    {
        int index = GetCacheIndexFromCasePosition(x, y, z);
        if (m_CachedStaticObstacle[index] == CaseType.BREAKABLE)
        {
            m_CachedStaticObstacle[index] = CaseType.FREE;
        }
    }


    public void CacheHeightMap()
    {
        // 999 marks a cell with no ground; later code compares against it exactly, so it must stay
        // the same literal.
        float defaultHeight = 999f;
        m_HeightMap = new float[AmplitudeX * SectionLength];
        for (int j = 0; j < AmplitudeX * SectionLength; j++)
        {
            m_HeightMap[j] = defaultHeight;
        }


        GROUND.gameObject.isStatic = true;
        int index;
        Vector3 gridcase;

        foreach (Transform child in GROUND)
        {
            child.gameObject.isStatic = true;
            // Inactive blocks, cascades and underground cliffs are left out of the height map.
            if (!child.gameObject.activeSelf || child.GetComponent<Cascade>() != null || child.GetComponent<UndegroundCliff>() != null)
            {
                continue;
            }

            // Relative to this section's transform, so x is centred and z starts at 0.
            gridcase = GetGridCaseFromRealWorldPositionInSection(child.position);


            if (gridcase.x < -AmplitudeX / 2 || gridcase.x > AmplitudeX / 2 || gridcase.z < 0 || gridcase.z >= SectionLength)
            {
                continue;
            }


            index = GetCacheIndexFromCasePosition(gridcase);

            // The first block found in a cell wins; a second one only logs an error.
            if (m_HeightMap[index] == defaultHeight)
            {
                m_HeightMap[index] = child.position.y;

            }
            else
            {
                Debug.LogError(name + " ERROR : Two objects are overlapping on the heightmap. Grid Case : " + gridcase + " with index : " + index + " has height : " + m_HeightMap[index] + " Check GO : " + child.name + " at position " + child.transform.localPosition);
            }

        }
        // Raises the cell by AdditionalHeight on top of whatever is there, including the 999
        // no-ground value.
        foreach (SpecialHeightBlock t in GetComponentsInChildren<SpecialHeightBlock>())
        {
            gridcase = GetGridCaseFromRealWorldPositionInSection(t.transform.position);

            if (gridcase.x < -AmplitudeX / 2 || gridcase.x > AmplitudeX / 2 || gridcase.z < 0 || gridcase.z >= SectionLength)
            {
                continue;
            }


            index = GetCacheIndexFromCasePosition(gridcase);

            m_HeightMap[index] += t.AdditionalHeight;
        }

        // Water cells end up one unit below their block's y.
        foreach (WaterCase t in GetComponentsInChildren<WaterCase>())
        {
            gridcase = GetGridCaseFromRealWorldPositionInSection(t.transform.position);

            if (gridcase.x < -AmplitudeX / 2 || gridcase.x > AmplitudeX / 2 || gridcase.z < 0 || gridcase.z >= SectionLength)
            {
                continue;
            }


            index = GetCacheIndexFromCasePosition(gridcase);

            m_HeightMap[index] -= 1;
        }
    }

    /// <summary>
    /// Transforms from real world position to case defined grid position 
    /// Use for game sections
    /// </summary>
    public Vector3 GetGridCaseFromRealWorldPositionInSection(Vector3 realWorldPosition)
    {
        // Each axis is rounded to whole cases before the subtraction. For example, with a scale of
        // 1 and the section at z 20, a block at z 23.4 gives 23 - 20 = 3. Mathf.RoundToInt sends
        // .5 values to the even integer.
        return new Vector3(
            Mathf.RoundToInt(realWorldPosition.x * GridElement.CaseScaleInv.x) - Mathf.RoundToInt(transform.position.x * GridElement.CaseScaleInv.x),
            Mathf.RoundToInt(realWorldPosition.y * GridElement.CaseScaleInv.y) - Mathf.RoundToInt(transform.position.y * GridElement.CaseScaleInv.y),
            (Mathf.RoundToInt(realWorldPosition.z * GridElement.CaseScaleInv.z) - Mathf.RoundToInt(transform.position.z * GridElement.CaseScaleInv.z))
            );
    }
    #endregion

    /// <summary>
    /// Plays the orb rain sound, then drops orbs on random ground cells.
    /// </summary>
    public void MakeItRain()
    {
        SoundManager.Instance.Play(SoundManager.Instance.OrbRainSound);

        foreach (Transform child in GROUND)
        {
            // Range(0, 100) yields 0..99, so each ground child has a 20 in 100 chance to spawn an
            // orb.
            if (Random.Range(0, 100) < 20)
            {
                // Spawned 100 units above the block with no parent, so these orbs are not under
                // PICKABLES and are not cleared when the section hides.
                GameObject g = (GameObject)Instantiate(Resources.Load("PICKABLES/Orb Score"), child.position + new Vector3(0, 100, 0), Quaternion.identity);
                // Falls to 9 units above the block over a random time of 1 to 2 seconds.
                LeanTween.moveY(g, child.position.y + 9, Random.Range(1f, 2f));
            }
        }


    }

    #region generating ground from layout
    public void BuildGroundFromGroundLayout()
    {
        SectionIsFlatByDefault = false;
        // An immediate destroy keeps the old blocks from being found by the
        // GetComponentsInChildren calls in the initialization at the end of this method. GROUND
        // must be set before this method is called.
        DestroyImmediate(GROUND.gameObject);// we destroy old floor

        // Placed at the world origin before it is parented, so the world positions computed below
        // are kept as given.
        GameObject underparent = new GameObject();
        underparent.transform.position = Vector3.zero;
        underparent.transform.parent = transform;
        underparent.name = "GROUND";

        GROUND = underparent.transform; // we create a new one

        int rows = m_GroundLayoutToBuild.rows.Length;
        int cells = m_GroundLayoutToBuild.rows[0].cells.Length;

        SectionLength = cells; // section length gets cells length

        // Sized from row 0's cell count, while the inner loop reads each row's own length.
        m_GroundLayoutDone = new GameObject[rows, cells];

        Vector3 pos;
        GameObject tmp;
        GroundType t;
        for (int i = 0; i < rows; i++)
        {
            cells = m_GroundLayoutToBuild.rows[i].cells.Length;
            for (int j = 0; j < cells; j++)
            {
                t = m_GroundLayoutToBuild.rows[i].cells[j];
                // With 9 rows, i from 0 to 8 gives x from -4 to 4 cases, matching the AmplitudeX
                // range. Blocks sit one case below 0 and start at the section's world z.
                pos = new Vector3(((-rows / 2) + (i)) * GridElement.CaseScale.x, -GridElement.CaseScale.y, transform.position.z + j * GridElement.CaseScale.z);
                switch (t)
                {
                    case GroundType.G:
                        // Even and odd z cells alternate between the plain and the " Dark" block
                        // for the theme.
                        if (j % 2 == 0)
                        {
                            tmp = (GameObject)Instantiate(Resources.Load(GetGroundBlockNameFromTheme(m_SectionTheme)), pos, Quaternion.identity);
                        }
                        else
                        {
                            tmp = (GameObject)Instantiate(Resources.Load(GetGroundBlockNameFromTheme(m_SectionTheme) + " Dark"), pos, Quaternion.identity);
                        }
                        tmp.transform.parent = GROUND;
                        m_GroundLayoutDone[i, j] = tmp;

                        // An underground block is added only under the last row, at the same
                        // position as the ground block.
                        if (i == rows - 1)
                        {
                            tmp = (GameObject)Instantiate(Resources.Load(GetUndergroundGroundBlockNameFromTheme(m_SectionTheme)), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;
                        }

                        break;

                    // Leaves a hole: no block, so that cell's height stays 999.
                    case GroundType.X:
                        break;

                    case GroundType.W:

                        if (m_SectionTheme == MapThemes.MYSTIC)
                        {
                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1 Mystic"), pos, Quaternion.identity);
                        }
                        else
                        {
                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1"), pos, Quaternion.identity);
                        }

                        tmp.transform.parent = GROUND;
                        break;

                    // Tall block with no theme variant.
                    case GroundType.H:
                        tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Ground Block 1x3x1"), pos, Quaternion.identity);
                        tmp.transform.parent = GROUND;
                        break;

                    // Water plus a cascade-begin block at the same spot; the cascade is skipped by
                    // CacheHeightMap, so the water sets the height.
                    case GroundType.CB:

                        if (m_SectionTheme == MapThemes.MYSTIC)
                        {
                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1 Mystic"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;

                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block Begin Mystic"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;
                        }
                        else
                        {
                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;

                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block Begin"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;
                        }


                        break;

                    case GroundType.CE:

                        if (m_SectionTheme == MapThemes.MYSTIC)
                        {
                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1 Mystic"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;

                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block End Mystic"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;
                        }
                        else
                        {
                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;

                            tmp = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block End"), pos, Quaternion.identity);
                            tmp.transform.parent = GROUND;

                        }

                        break;

                    default:
                        break;
                }
            }
        }

        // Rebuilds both caches, because GROUND and SectionLength have just changed.
        InitializeHeightMapAndStaticMapAndActiveMovables();
    }

    /// <summary>
    /// Resource path of the top block for a theme; an unknown theme logs an error and falls back to
    /// the NORMAL block.
    /// </summary>
    public static string GetGroundBlockNameFromTheme(MapThemes t)
    {
        switch (t)
        {
            case MapThemes.NORMAL:
                return "GROUND BLOCKS/Ground Block Simple 1x1x1";

            case MapThemes.NIGHT:
                return "GROUND BLOCKS/Ground Block Night 1x1x1";

            case MapThemes.SNOW:
                return "GROUND BLOCKS/Ground Block Snow 1x1x1";
            case MapThemes.MYSTIC:
                return "GROUND BLOCKS/Ground Block Volcanic 1x1x1";
            default:
                Debug.LogError("Could not find corresponding block for theme : " + t.ToString());
                return "GROUND BLOCKS/Ground Block Simple 1x1x1";
        }
    }

    public static string GetUndergroundGroundBlockNameFromTheme(MapThemes t)
    {
        switch (t)
        {
            case MapThemes.NORMAL:
                // Range(1, 7) yields 1..6, picking one of six underground variants on each call.
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7);

            case MapThemes.NIGHT:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7) + " Dark";

            case MapThemes.SNOW:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7) + " Snow";

            case MapThemes.MYSTIC:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7) + " Mystic";
            default:
                Debug.LogError("Could not find corresponding block for theme : " + t.ToString());
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7);
        }
    }


    public void ApplyCosmeticOverhaul()
    {
        PlaceCascades();
    }

    protected void PlaceCascades()
    {
    }
    #endregion

    #region OPTIMISATION EXPERIMENTS
    /// <summary>
    /// Here z holds the row count (x extent) and x holds the cell count; each (row, cell) becomes a
    /// starting point. availables is shared across all starts, so a block claimed by one square is
    /// not reused, while alreadyOptimized is cleared for each start.
    /// </summary>
    public void OptimizeGroundBlocks()
    {
        int z = m_GroundLayoutToBuild.rows.Length;
        int x = m_GroundLayoutToBuild.rows[0].cells.Length;

        List<GameObject> availables = new List<GameObject>();
        List<GameObject> alreadyOptimized = new List<GameObject>();

        foreach (Transform child in GROUND)
        {
            availables.Add(child.gameObject);
        }

        Debug.Log("Begin Optimization with availables : " + availables.Count + ", " + z + " rows and " + x + " cells");

        // Resets the lift used by ApplyGroundOptimization.
        DEBUG_Y = 5;

        for (int j = 0; j < z; j++)
        {
            for (int i = 0; i < x; i++)
            {
                alreadyOptimized.Clear();
                TryOptimizeSquare(0, j, i, availables, alreadyOptimized);
            }
        }
    }

    private float DEBUG_Y = 5;

    /// <summary>
    /// Grows a square from (x, z) one ring at a time. At size s it checks the new row, the new
    /// column and the corner at s + 1: each cell must read height 0, be G and still be available.
    /// For example, s = 0 tests (x, z+1), (x+1, z) and (x+1, z+1), which make a 2x2 square.
    /// </summary>
    private void TryOptimizeSquare(int currentSquareSize, int x, int z, List<GameObject> availbleToOptimize, List<GameObject> toBeOptimized)
    {
        Debug.LogWarning("Remaining available : " + availbleToOptimize.Count);
        int currentSquareSizePlus = currentSquareSize + 1;
        int xMax = m_GroundLayoutToBuild.rows.Length;
        int zMax = m_GroundLayoutToBuild.rows[0].cells.Length;

        // Ring cells that pass are collected here and committed only when the whole ring is valid;
        // a partial ring is dropped and stays available.
        List<GameObject> diffTmp = new List<GameObject>();

        // Stops growth before the ring would reach past the layout's last row or cell.
        if (x + currentSquareSizePlus < xMax && z + currentSquareSizePlus < zMax)
        {
            // Shifting the row index by -AmplitudeX/2 matches the build's -rows/2 centring when
            // rows equals AmplitudeX.
            if (GetCaseHeight(x - AmplitudeX / 2, 0, z) == 0 && m_GroundLayoutToBuild.rows[x].cells[z] == GroundType.G)
            {
                Debug.Log("Trying from x: " + x + " z: " + z + " \nXmax : " + xMax + " Zmax : " + zMax);
                bool valid = true;

                for (int i = 0; i < currentSquareSizePlus; i++)
                {
                    // we check for a south/north line
                    if (GetCaseHeight(x + i - AmplitudeX / 2, 0, z + currentSquareSizePlus) != 0
                        || m_GroundLayoutToBuild.rows[x + i].cells[z + currentSquareSizePlus] != GroundType.G
                        || !availbleToOptimize.Contains(m_GroundLayoutDone[x + i, z + currentSquareSizePlus]))
                    {
                        Debug.LogError("1");
                        valid = false;
                    }
                    else
                    {
                        diffTmp.Add(m_GroundLayoutDone[x + i, z + currentSquareSizePlus]);
                    }


                    // we check for a east/west line
                    if (GetCaseHeight(x + currentSquareSizePlus - AmplitudeX / 2, 0, z + i) != 0
                        || m_GroundLayoutToBuild.rows[x + currentSquareSizePlus].cells[z + i] != GroundType.G
                        || !availbleToOptimize.Contains(m_GroundLayoutDone[x + currentSquareSizePlus, z + i]))
                    {
                        Debug.LogError("2");
                        valid = false;
                    }
                    else
                    {
                        diffTmp.Add(m_GroundLayoutDone[x + currentSquareSizePlus, z + i]);
                    }
                }

                // we check for the end
                if (GetCaseHeight(x + currentSquareSizePlus - AmplitudeX / 2, 0, z + currentSquareSizePlus) != 0
                    || m_GroundLayoutToBuild.rows[x + currentSquareSizePlus].cells[z + currentSquareSizePlus] != GroundType.G
                    || !availbleToOptimize.Contains(m_GroundLayoutDone[x + currentSquareSizePlus, z + currentSquareSizePlus]))
                {
                    Debug.LogError("3");
                    valid = false;
                }
                else
                {
                    diffTmp.Add(m_GroundLayoutDone[x + currentSquareSizePlus, z + currentSquareSizePlus]);
                }

                if (valid) // this square is filled, try with bigger ones
                {
                    Debug.Log("Going further");

                    // The accepted ring is removed from the pool before recursing at the next
                    // size.
                    toBeOptimized.AddRange(diffTmp);
                    foreach (GameObject t in diffTmp)
                    {
                        availbleToOptimize.Remove(t);
                    }

                    TryOptimizeSquare(currentSquareSizePlus, x, z, availbleToOptimize, toBeOptimized);
                }
                else // not valid, use precedent if there was one
                {

                    // The last valid size is applied, adding the origin block. For example, a 2x2
                    // square that fails to grow to 3x3 is applied with n = 1 over 3 + 1 = 4
                    // blocks.
                    if (currentSquareSize > 0)
                    {
                        toBeOptimized.Add(m_GroundLayoutDone[x, z]);
                        availbleToOptimize.Remove(m_GroundLayoutDone[x, z]);

                        ApplyGroundOptimization(currentSquareSize, x, z, toBeOptimized);

                    }
                    else
                    {
                        Debug.Log("No optimization from this starting point.");
                    }

                }
            }
            else
            {
                Debug.Log("Case is not optimizable  x: " + x + " z: " + z + " \nheight : " + GetCaseHeight(x, 0, z) + " type : " + m_GroundLayoutToBuild.rows[x].cells[z]);

            }
        }
        else
        {
            Debug.Log("Can't optimize more x: " + x + " z: " + z + " \nXmax : " + xMax + " Zmax : " + zMax);
        }



    }
    /// <summary>
    /// Lifts every grouped block by DEBUG_Y and then raises DEBUG_Y by 5, so successive squares end
    /// at +5, +10 and so on. The height map is not recomputed afterwards.
    /// </summary>
    private void ApplyGroundOptimization(int n, int x, int z, List<GameObject> toBeOptimized)
    {
        Debug.LogError("OPTIMIZATION SIZE " + n + " at x " + x + " z " + z + " with " + toBeOptimized.Count + " gameobjects");
        foreach (GameObject t in toBeOptimized)
        {
            t.transform.position += new Vector3(0, DEBUG_Y, 0);
        }

        DEBUG_Y += 5;
    }
    #endregion
}
