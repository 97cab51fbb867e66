/*
 * Builds and tracks the playable map as a row of sections laid end to end along z. It answers grid
 * queries for height, case type and the movable on a case by turning a global z into the owning
 * section and that section's local z. Awake seeds the map from FirstSections. InitMap then either
 * appends one mission's sections or spawns random sections and keeps adding more as the player
 * advances, while a repeating timer destroys sections left far behind. EntireMap and
 * MapSectionLengths are parallel lists: a cleared section leaves a null slot so later indexes and
 * offsets stay valid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


public class MapManager : NetworkBehaviour
{
    /// <summary>
    /// Single live instance, set in Awake; other classes and GetMovablesOnTrajectory reach the map
    /// through it.
    /// </summary>
    public static MapManager Instance;

    /// <summary>
    /// Case distance used by SpawnSectionIfNeeded: with 30, a new section is spawned once the
    /// player is within 90 cases of the map's end.
    /// </summary>
    public static int MAXIMUM_DEPTH_OF_FIELD_CASES = 30;


    #region MISSIONS
    [HideInInspector]
    public Mission CurrentMission;

    public bool MISSION_MODE;

    public MovableObject DEBUG_ControlThisInsteadOfPlayer;
    #endregion

    #region DAY & NIGHT

    private Transform SECTIONS;
    private Transform BACKGROUND;
    #endregion

    public GameObject MissionDecorTutoGO;
    public GameObject MissionDecorDayGO;
    public GameObject MissionDecorNightGO;
    public GameObject MissionDecorSnowGO;
    public GameObject MissionDecorMysticGO;
    /// <summary>
    /// Theme of the first mission section, set by InitMap and read by Start to show the matching
    /// theme.
    /// </summary>
    MapThemes missionTheme;



    public MapSectionCollection m_CollectionOfSections;
    /// <summary>
    /// Sections already in the scene; Awake puts them first in EntireMap, and OnStartLocalPlayer
    /// trims the map back to exactly these.
    /// </summary>
    public List<MapSection> FirstSections = new List<MapSection>();
    [HideInInspector]
    public List<MapSection> EntireMap = new List<MapSection>();
    /// <summary>
    /// Length in cases of each EntireMap entry at the same index; kept after a section is cleared
    /// so cumulative offsets don't shift.
    /// </summary>
    public List<int> MapSectionLengths = new List<int>();

    /// <summary>
    /// Movables gathered from every added section; entries are only appended here, never removed.
    /// </summary>
    public List<Interactable> CurrentActiveMovingObjects = new List<Interactable>();
    public MissionPack AllMissionsPack;


    public int FreeFallHeight = 270;

    /// <summary>
    /// z reached by the last ClearSectionFromZeroToZ pass; -1 means none yet, so the first pass
    /// needs z of at least 24.
    /// </summary>
    int lastClearedZ = -1;

    void UNetVersion()
    {
    }

    /// <summary>
    /// Total length in cases of all added sections, cleared ones included, so it is also the global
    /// z where the next section starts.
    /// </summary>
    public int CurrentMapLength
    {
        get
        {
            int length = 0;
            for (int i = 0; i < MapSectionLengths.Count; i++)
            {
                length += MapSectionLengths[i];
            }

            return length;
        }
    }


    /// <summary>
    /// Builds the map before making the scene's networked objects live on the server.
    /// </summary>
    public override void OnStartServer()
    {
        Debug.LogError("STARTING SERVER");
        InitMap();

        NetworkServer.SpawnObjects();
    }


    public override void OnStartLocalPlayer()
    {
        Debug.LogError("STARTING LOCAL PLAYER");

        // Drops every section added after the FirstSections, destroying their objects and removing
        // the matching entries from both parallel lists at the same start index so they stay
        // aligned.
        for (int i = FirstSections.Count; i < EntireMap.Count; i++)
        {
            Destroy(EntireMap[i].gameObject);
        }
        EntireMap.RemoveRange(FirstSections.Count, EntireMap.Count - FirstSections.Count);
        MapSectionLengths.RemoveRange(FirstSections.Count, MapSectionLengths.Count - FirstSections.Count);
    }

    public void ClearSectionsBeforePlayer()
    {
        // Clears what lies more than 20 cases behind the player's cached grid z;
        // StartAutoClearSections calls this every 3 s.
        ClearSectionFromZeroToZ((int)PlayerControl.CachedGridCase.z - 20);

    }

    public void ClearSectionFromZeroToZ(int z)
    {
        // Throttle: a pass runs only once z is at least 25 past the last one, e.g. after clearing
        // to 40 nothing happens until z reaches 65.
        if (z < lastClearedZ + 25)
        {
            return;
        }

        int length = 0;
        MapSection s;
        // Walks cumulative lengths; a section goes only when its end lies before z, e.g. lengths
        // 30, 30 and z 50 clear the first (end 30) but not the second (end 60).
        for (int i = 0; i < MapSectionLengths.Count; i++)
        {
            length += MapSectionLengths[i];
            if (length < z)
            {
                s = EntireMap[i];

                if (s != null)
                {

                    // PrepareDestroySection runs while the section object still exists, before
                    // Destroy.
                    s.PrepareDestroySection();
                    // The slot is nulled rather than removed so indexes keep matching
                    // MapSectionLengths; lookups into it then return null.
                    EntireMap[i] = null;

                    Destroy(s.gameObject);
                }




            }
        }

        lastClearedZ = z;
    }


    public float GetCaseHeight(Vector3 t)
    {
        return GetCaseHeight((int)t.x, (int)t.y, (int)t.z);
    }

    public float GetCaseHeight(int x, int y, int z)
    {
        MapSection s = GetMapSectionForZ(z);

        if (s != null)
        {
            // Section queries take local z, e.g. global z 25 in a section with offset 10 becomes
            // 15.
            return s.GetCaseHeight(x, y, z - s.GlobalMapOffset);

        }
        else
        {
            // No section here, beyond the map end or already cleared: a fixed height of 500 is
            // reported.
            return 500.0f;
        }

    }

    public CaseType GetCaseType(Vector3 t)
    {
        return GetCaseType((int)t.x, (int)t.y, (int)t.z);
    }

    public CaseType GetCaseType(int x, int y, int z)
    {
        MapSection s = GetMapSectionForZ(z);

        if (s != null)
        {
            return s.GetCaseType(x, y, z - s.GlobalMapOffset);

        }
        else
        {
            // Missing ground counts as an obstacle, so nothing can move onto cleared or unbuilt z.
            return CaseType.OBSTACLE;
        }
    }



    /// <summary>
    /// Collects movables from start toward end, stepping one case along x if the x difference is
    /// nonzero, otherwise along z; y is not stepped and diagonal moves walk x only. The start case
    /// is checked, the end case is not: start (2,0,5) to end (5,0,5) checks x = 2, 3 and 4.
    /// Differences are truncated to int first, and the player is never included.
    /// </summary>
    public List<Interactable> GetMovablesOnTrajectory(Vector3 start, Vector3 end)
    {
        List<Interactable> alertingObjects = new List<Interactable>();
        Vector3 currentPos = start;

        int rangeX = (int)(end - start).x;
        int rangeZ = (int)(end - start).z;

        Vector3 t;
        Interactable o;

        if (rangeX != 0)
        {
            // Step is +1 or -1 from the sign of rangeX, so i lands exactly on rangeX and the loop
            // ends.
            for (int i = 0; i != rangeX; i += (rangeX) / Mathf.Abs(rangeX))
            {
                t = currentPos + new Vector3(i, 0, 0);
                o = null;

                o = Instance.GetMovableOnCase(t);

                if (o != null)
                {
                    alertingObjects.Add(o);
                }

            }
        }
        else if (rangeZ != 0)
        {
            for (int i = 0; i != rangeZ; i += (rangeZ) / Mathf.Abs(rangeZ))
            {
                t = currentPos + new Vector3(0, 0, i);
                o = null;

                o = Instance.GetMovableOnCase(t);

                if (o != null)
                {
                    alertingObjects.Add(o);
                }

            }

        }

        return alertingObjects;
    }


    public Interactable GetMovableOnCase(Vector3 t)
    {
        return GetMovableOnCase((int)t.x, (int)t.y, (int)t.z, false);
    }

    public Interactable GetMovableOnCase(Vector3 t, bool includePlayer)
    {
        return GetMovableOnCase((int)t.x, (int)t.y, (int)t.z, includePlayer);
    }

    public Interactable GetMovableOnCase(int x, int y, int z)
    {
        return GetMovableOnCase(x, y, z, false);
    }

    /// <summary>
    /// Matches on x and z only, ignoring y, and returns the first hit in list order; with
    /// includePlayer the player's cached case is checked before any movable.
    /// </summary>
    public Interactable GetMovableOnCase(int x, int y, int z, bool includePlayer)
    {
        if (includePlayer)
        {
            if (PlayerControl.CachedGridCase.x == x && PlayerControl.CachedGridCase.z == z)
            {
                return PlayerControl.Instance;
            }
        }

      

        foreach (Interactable m in CurrentActiveMovingObjects)
        {
            // Destroyed objects compare equal to null in Unity and are skipped.
            if (m != null)
            {
                if (m.CurrentGridCase.x == x)
                {
                    if (m.CurrentGridCase.z == z)
                    {
                        return m;
                    }

                }
            }

        }

        return null;
    }

    /// <summary>
    /// Sums lengths until z falls below the running total: with lengths 10 and 20, z 25 passes 10
    /// and stops at 30, giving index 1. z at or beyond the total returns null, negative z returns
    /// the first slot, and a cleared slot yields null too.
    /// </summary>
    public MapSection GetMapSectionForZ(int z)
    {
        int length = 0;
        for (int i = 0; i < MapSectionLengths.Count; i++)
        {
            length += MapSectionLengths[i];
            if (z < length)
            {
                return EntireMap[i];
            }


        }

        return null;
    }

    /// <summary>
    /// Appends a section at the map's end: its offset is the current total, e.g. lengths 10 and 20
    /// give offset 30, and with length 15 the return is 45, the new end. Its movables join
    /// CurrentActiveMovingObjects.
    /// </summary>
    public int AddSectionToMap(MapSection section)
    {
        int offset = CurrentMapLength;
        section.GlobalMapOffset = offset;

        EntireMap.Add(section);
        MapSectionLengths.Add(section.SectionLength);

        CurrentActiveMovingObjects.AddRange(section.ActiveMovingObjects);

        return offset + section.SectionLength;
    }

    void Awake()
    {

        // Only the first MapManager becomes Instance; Destroy(this) removes a later duplicate's
        // component, not its GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }

        if (AllMissionsPack == null)
        {
            Debug.LogError("ERROR : All Mission Pack not set!!!");
        }

        if (m_CollectionOfSections == null)
        {
            Debug.LogError("ERROR : Map Section Collection not set !!!");
        }

        // Resets and re-adds FirstSections so they take the first slots from offset 0, which
        // OnStartLocalPlayer relies on.
        EntireMap.Clear();
        MapSectionLengths.Clear();
        CurrentActiveMovingObjects.Clear();

        for (int i = 0; i < FirstSections.Count; i++)
        {

            AddSectionToMap(FirstSections[i]);
        }
    }



    /// <summary>
    /// Builds the rest of the map. Mission mode appends the chosen mission's sections and gives the
    /// start sections its theme; otherwise five random sections are spawned and, after 3 s, the
    /// need for another is checked every 0.1 s.
    /// </summary>
    public void InitMap()
    {
  

        if (MISSION_MODE)
        {
            // All decors start hidden; at most one is switched on below.
            MissionDecorTutoGO.SetActive(false);
            MissionDecorDayGO.SetActive(false);
            MissionDecorNightGO.SetActive(false);
            MissionDecorSnowGO.SetActive(false);
            MissionDecorMysticGO.SetActive(false);
            AudioClip missionSfx = SoundManager.Instance.MissionStartSound;
            BackgroundMusicManager.Instance.SkipIntro();
            BackgroundMusicManager.Instance.FadeInVolume(missionSfx.length);

            // -1 means no numbered mission and runs the tutorial branch; that branch does not load
            // CurrentMission, so it must already hold a mission.
            if (GameConstants.MissionToLaunch != -1)
            {
                // Index MissionToLaunch picks both the path and the id from the pack's parallel
                // lists; the shown number is index + 1.
                string missionPath =  System.IO.Path.Combine(AllMissionsPack.PrefabPath, AllMissionsPack.MissionPaths[GameConstants.MissionToLaunch]);
                CurrentMission = ((GameObject)Resources.Load(missionPath)).GetComponent<Mission>();
                CurrentMission.SetUniqueId(AllMissionsPack.MissionIds[GameConstants.MissionToLaunch]);

                FXManager.Instance.PlayFeedbackText("MISSION " + (GameConstants.MissionToLaunch + 1).ToString(), missionSfx);

                if (GoogleAnalyticsV3.instance != null)
                {
                    GoogleAnalyticsV3.instance.LogEvent("Menu", "Start Mission", "MISSION " + CurrentMission.MissionNumber.ToString(), 1);
                }

                string eventName = "Start mission";
                Dictionary<string, object> properties = new Dictionary<string, object>();
                properties.Add("MissionId", CurrentMission.MissionUniqueID);
                properties.Add("MissionNumber", CurrentMission.MissionNumber);
                UnityEngine.Analytics.Analytics.CustomEvent(eventName, properties);
            }

            else
            {
                MissionDecorTutoGO.SetActive(true);
                FXManager.Instance.PlayFeedbackText(LanguageManager.LocalizedText_HowToPlay, missionSfx);
            }

            m_CollectionOfSections.InitSpawnPattern();

            // The mission prefab is placed at the map's end, case count converted to world z, and
            // the sections of the instantiated copy, not of the prefab, are appended.
            GameObject go = Instantiate(CurrentMission.gameObject, new Vector3(0, 0, CurrentMapLength * GridElement.CaseScale.z), Quaternion.identity);
            Mission currMission = go.GetComponent<Mission>();

            go.transform.parent = transform;

            for (int i = 0; i < currMission.SectionsInMission.Count; i++)
            {
                AddSectionToMap(currMission.SectionsInMission[i]);

            }

            // The first mission section decides the theme; the start sections adopt it and rebuild
            // their ground.
            missionTheme = currMission.SectionsInMission[0].m_SectionTheme;

            foreach (MapSection ms in FirstSections)
            {
                ms.m_SectionTheme = missionTheme;
                ms.BuildGroundFromGroundLayout();
            }

            // Tutorial decor is active only after the -1 branch, so themed decor is picked just
            // for numbered missions; an unlisted theme falls back to day.
            if (!MissionDecorTutoGO.activeSelf)
            {
                switch (missionTheme)
                {
                    case MapThemes.NORMAL:
                        MissionDecorDayGO.SetActive(true);
                        break;

                    case MapThemes.NIGHT:
                        MissionDecorNightGO.SetActive(true);
                        break;

                    case MapThemes.SNOW:
                        MissionDecorSnowGO.SetActive(true);
                        break;

                    case MapThemes.MYSTIC:
                        MissionDecorMysticGO.SetActive(true);
                        break;

                    default:
                        MissionDecorDayGO.SetActive(true);
                        break;

                }
            }






        }
        else
        {
            if (m_CollectionOfSections == null)
            {
                Debug.LogError("COLLECTION OF SECTION IS NOT SET!!");
                return;
            }

            m_CollectionOfSections.InitSpawnPattern();

            for (int i = 0; i < 5; i++)
            {

                SpawnNewSection();
            }

            // Invoked by name, so renaming SpawnSectionIfNeeded breaks this call silently.
            InvokeRepeating("SpawnSectionIfNeeded", 3.0f, 0.1f);
        }


    }


    void Start()
    {

        // In multiplayer debug the map is not built here; OnStartServer builds it instead.
        if (GameConstants.MULTIPLAYER_DEBUG)
        {
            Debug.LogError("MULTIPLAYER MODE ENABLED!!!!!");
            Debug.LogError("MULTIPLAYER MODE ENABLED!!!!!");
            Debug.LogError("MULTIPLAYER MODE ENABLED!!!!!");
        }

        else
        {
            InitMap();

            // InitMap must run first because it sets missionTheme.
            if (MISSION_MODE)
            {
                ThemeManager.Instance.ShowThemeInstantly(missionTheme);
            }
            else
            {
                ThemeManager.Instance.ShowThemeInstantly(MapThemes.NORMAL);

            }

            StartAutoClearSections();

        }


     

    }

    public void StartAutoClearSections()
    {
        // Cancelling first keeps repeated calls from stacking timers; clearing starts after 1 s
        // and repeats every 3 s.
        CancelInvoke("ClearSectionsBeforePlayer");
        InvokeRepeating("ClearSectionsBeforePlayer", 1.0f, 3.0f);
    }



    public void StopAutoClearSections()
    {
        CancelInvoke("ClearSectionsBeforePlayer");
    }
    public void SpawnMultipleSections()
    {
        // One section for each configured easy, medium and hard count, plus five more.
        int N = GameConstants.SectionCountEASY + GameConstants.SectionCountMEDIUM + GameConstants.SectionCountHARD + 5;
        for (int i = 0; i < N; i++)
        {

            SpawnNewSection();
        }
    }

    public void SpawnSectionIfNeeded()
    {


        // Spawns at most one section per call, when the player is within three depths of field of
        // the end: with length 200 this triggers once z exceeds 110.
        if (PlayerControl.CachedGridCase.z > CurrentMapLength - (MAXIMUM_DEPTH_OF_FIELD_CASES * 3))
        {
            SpawnNewSection();

        }
    }





    public void FreeCase(Vector3 t)
    {
        FreeCase((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Forwards to the owning section with local z; does nothing beyond the map or over a cleared
    /// slot.
    /// </summary>
    public void FreeCase(int x, int y, int z)
    {
        MapSection s = GetMapSectionForZ(z);

        if (s != null)
        {
            s.FreeCase(x, y, z - s.GlobalMapOffset);

        }
    }

    /// <summary>
    /// Returns the path listed after m's id in the pack; the loop stops before the last id, so the
    /// last mission, an unknown id or a null m yield null.
    /// </summary>
    public string GetNextMissionPath(Mission m)
    {
        if (m == null)
        {
            return null;
        }

        if (AllMissionsPack == null)
        {
            Debug.LogError("ERROR : All Mission Pack not set!!!");
        }

        for (int i = 0; i < AllMissionsPack.MissionIds.Count - 1; i++)
        {
            if (m.MissionUniqueID.Equals(AllMissionsPack.MissionIds[i]))
            {
                return AllMissionsPack.MissionPaths[i+1];
            }
        }

        return null;
    }

    /// <summary>
    /// Loads one random section prefab from Resources, places it at the map's end under the
    /// SECTIONS child, sometimes adds background decor, then appends it.
    /// </summary>
    public void SpawnNewSection()
    {
        if (m_CollectionOfSections == null)
        {
            Debug.LogError("COLLECTION OF SECTION IS NOT SET!!");
            return;
        }

        string newSectionName;

        Vector3 newSectionPosition;





        if (EntireMap.Count == 0)
        {
            newSectionName = m_CollectionOfSections.GetCompatibleSectionName();
            newSectionPosition = Vector3.zero;

        }
        else
        {
            MapSection lastSection = EntireMap[EntireMap.Count - 1];

            newSectionName = m_CollectionOfSections.GetCompatibleSectionName();
            newSectionPosition = new Vector3(0.0f, 0.0f, CurrentMapLength * GridElement.CaseScale.z);
        }


        // An unknown name makes the load return null and nothing is added.
        if (Resources.Load(newSectionName) == null)
        {
            return;
        }

        GameObject go = Instantiate(Resources.Load(newSectionName), newSectionPosition, Quaternion.identity) as GameObject;
        MapSection m = go.GetComponent<MapSection>();


        go.transform.parent = transform.Find("SECTIONS");


        // Int Random.Range excludes 100, so this runs half the time; decor is parented to the
        // section and goes when the section is destroyed.
        if (Random.Range(0, 100) < 50)
        {

            newSectionName = m_CollectionOfSections.GetBackgroundDecorationName();
            // Int overload: x falls from -75 to -56, left of the track.
            newSectionPosition.x = Random.Range(-75, -55);
            newSectionPosition.y = Random.Range(-30.0f, 40.0f);
            newSectionPosition.z += Random.Range(-20.0f, 20.0f);
            float scale = Random.Range(0.5f, 2.0f);

            GameObject backgroundDecor = Instantiate(Resources.Load(newSectionName), newSectionPosition, Quaternion.identity) as GameObject;

            backgroundDecor.transform.localScale = new Vector3(scale, scale, scale);
            backgroundDecor.transform.parent = go.transform;
        }


        // 40% chance of decor on the right; its z shift adds to any shift already applied by the
        // left decor.
        if (Random.Range(0, 100) < 40)
        {

            newSectionName = m_CollectionOfSections.GetBackgroundDecorationName();
            newSectionPosition.x = Random.Range(55, 75);
            newSectionPosition.y = Random.Range(-30.0f, -50.0f);
            newSectionPosition.z += Random.Range(-20.0f, 20.0f);
            float scale = Random.Range(1.0f, 2.0f);


            GameObject backgroundDecor = Instantiate(Resources.Load(newSectionName), newSectionPosition, Quaternion.identity) as GameObject;

            backgroundDecor.transform.localScale = new Vector3(scale, scale, scale);
            backgroundDecor.transform.parent = go.transform;
        }


        // Added last, so CurrentMapLength used for the position above did not yet include this
        // section.
        AddSectionToMap(m);
    }

    public void BuildGroundForAllSections()
    {
        // Only active MapSection children under this object are found and rebuilt.
        MapSection[] allSections = GetComponentsInChildren<MapSection>();
        foreach (MapSection m in allSections)
        {
            m.BuildGroundFromGroundLayout();
        }
    }
}
