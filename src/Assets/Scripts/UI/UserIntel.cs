/*
 * Records player usage in PlayerPrefs: the first launch moment, the launch count, total focused
 * time and whether the game was rated. It also holds a session clock and a games-played counter in
 * memory. Awake keeps one instance, and Start marks it to survive scene loads. Start stores the
 * first-session time if it is absent and adds one to the session count. Gaining focus restarts the
 * session clock, and losing it adds the elapsed time to the stored total.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.Analytics;

public class UserIntel : MonoBehaviour {
    private const string Key_FirstSessionDateTime = "FirstSessionDateTime";
    private const string Key_NumberOfSessions = "NumberOfSessions";
    private const string Key_TotalTimeSpent = "TotalTimeSpent";
    private const string Key_AlreadyRated = "AlreadyRated";

    /// <summary>
    /// The round-trip "O" format lets ParseExact read back exactly what was written.
    /// </summary>
    private const string FMT = "O";

    #region Singleton - UserIntel
    public static UserIntel Instance;

    private void Awake()
    {
        // Runs before the singleton check, so every instance that wakes clears this key.
        PlayerPrefs.DeleteKey("Quality");
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("[UserIntel] Another instance of Singleton already exists. Destroying this.");
            Debug.LogWarning("Deleting Quality key");
            Destroy(gameObject);
            Destroy(this);
        }
    }
    #endregion

    #region Application Life
    private void Start()
    {
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(gameObject);

        RegisterFirstSessionTime();
        StartSession();

        Analytics.SetUserGender(Gender.Unknown);
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Time.time is game time in seconds, so the session length is measured in that clock.
            m_SessionStartTime = Time.time;
        }
        else
        {
            // Adds the time since the last focus gain, or since launch, to the stored total.
            EndSession();
        }
    }
    #endregion

    #region Player Info
    void RegisterFirstSessionTime ()
    {
        if(PlayerPrefs.HasKey(Key_FirstSessionDateTime))
        {
            Debug.Log("[UserIntel] User is a returning user.");
        }
        else
        {
            // Written only when the key is absent, so the stored time stays the first-ever launch.
            string dateTime_str = DateTime.Now.ToString(FMT);
            PlayerPrefs.SetString(Key_FirstSessionDateTime, dateTime_str);
        }
    }

    public float CurrentSessionDuration {
        get {
            return Time.time - m_SessionStartTime;
        }
    }

    public int GamesPlayedSinceSessionStart {
        get {
            return m_GameSinceSessionStart;
        }
    }
    #endregion

    #region Data
    void RegisterSession () {
        // Reads the count and writes it back one higher, so 4 becomes 5. It is called once, from
        // Start.
        PlayerPrefs.SetInt(Key_NumberOfSessions, SessionCount + 1);
    }

    void StartSession () {
        RegisterSession();
    }

    void EndSession () {
        float currentSessionDuration = Time.time - m_SessionStartTime;
        float totalTimeSpent = TotalTimeSpent;
        PlayerPrefs.SetFloat(Key_TotalTimeSpent, totalTimeSpent + currentSessionDuration);
    }
    #endregion

    #region Properties
    public DateTime FirstSessionDateTime
    {
        get
        {
            // Falls back to the current time when nothing is stored, which makes
            // DaysSinceFirstLaunch 0.
            string dateTime_str = PlayerPrefs.GetString(Key_FirstSessionDateTime, DateTime.Now.ToString(FMT));
            return DateTime.ParseExact(dateTime_str, FMT, CultureInfo.InvariantCulture);
        }
    }

    public bool AlreadyRated
    {
        get
        {
            int AlreadyRatedValue = PlayerPrefs.GetInt(UserIntel.Key_AlreadyRated, 0);
            if (AlreadyRatedValue == 1)
                return true;
            else
                return false;
        }
    }

	/// <summary>
	/// Held only in memory, so it resets on every launch.
	/// </summary>
	private bool askedToday = false;
	public bool AskedRateToday
	{
		get{ return askedToday; }
		set{ askedToday = value; }
	}

    public void PlayerRatedGame()
    {
        PlayerPrefs.SetInt(UserIntel.Key_AlreadyRated, 1);
    }

    public int SessionCount {
        get {
            if (PlayerPrefs.HasKey(Key_NumberOfSessions)) {
                return PlayerPrefs.GetInt(Key_NumberOfSessions, 0);
            }
            return 0;
        }
    }

	public int DaysSinceFirstLaunch {

        get {
            // Counts whole elapsed days, truncated. Ten days and three hours gives 10.
            return (DateTime.Now - FirstSessionDateTime).Days;
        }
    }

    public float AverageSessionTime {
        get {
            float totalTimeSpent = TotalTimeSpent;
            // After Start has run, the count includes the current launch.
            float sessions = SessionCount;
            return totalTimeSpent / sessions;
        }
    }

    public float TotalTimeSpent {
        get {
            return PlayerPrefs.GetFloat(Key_TotalTimeSpent, 0);
        }
    }
    #endregion

    #region Time
    public void StartGameplay () {
        m_GameSinceSessionStart++;
    }
    #endregion
    float m_SessionStartTime;
    int m_GameSinceSessionStart;
}
