/*
 * Runs one gameplay run: it counts score, money and kills, starts the run once, and ends it with
 * either game over or mission success. GameIsOver guards both endings so only the first takes
 * effect. In endless mode the first game over shows the continue screen instead; a later call,
 * whether the offer was declined or the player was caught after continuing, shows the game-over
 * screen. Ending a run fires LEVEL_END and saves the user collection. Pause sets a flag that
 * Update clears, firing RESUME_GAME, once the UI stops blocking mobile controls.
 */
using UnityEngine;
using System.Collections;

// The run's own counts, read by the analytics of the continue, leaderboard and power-up calls
public class GameSession
{
    public int Score;
    public int Money;
}

// The gameplay scenes' run: score and money, start, game over with its continue offer, pause and mission success
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened manager is the one every other script reaches.
    /// </summary>
    public static GameManager Instance;

    public GameSession CurrentSession = new GameSession();

    public bool GameIsOver { get; set; }

    public int CurrentScore
    {
        get { return CurrentSession.Score; }
    }

    private bool m_SessionStarted = false;
    private bool m_ContinueOffered = false;
    private bool m_Paused = false;
    private float m_StartTime;
    private int m_KillCount = 0;

    /// <summary>
    /// Indexed by the numeric SectionType value, so SectionType values must stay between 0 and 3.
    /// Index 0 is null, so reaching that section type records nothing.
    /// </summary>
    private static readonly string[] m_ReachedKeys = { null, "Reached_Medium", "Reached_Hard", "Reached_Extreme" };

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // A static event, so the check runs after every player move.
        PlayerControl.OnPlayerMovement += CheckReachedDifficulty;
        EventManager.Instance.Listen(EventType.KILL_ENEMY, OnEnemyKilled);
    }

    void Update()
    {
        // The pause menu has been left back to a screen where the game is played
        if (m_Paused && !UIGameplayController.Instance.BlockMobileControls)
        {
            m_Paused = false;
            EventManager.Instance.FireEvent(EventType.RESUME_GAME);
        }
    }

    SectionType CurrentSectionType
    {
        get
        {
            // The section is the one holding the player's grid z; where there is no section, EASY
            // is assumed.
            MapSection section = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);
            return section != null ? section.m_SectionType : SectionType.EASY;
        }
    }

    void CheckReachedDifficulty()
    {
        string key = m_ReachedKeys[(int)CurrentSectionType];
        // Each flag is written at most once, the first time the player stands in such a section,
        // and it stays in PlayerPrefs across runs.
        if (key != null && PlayerPrefs.GetInt(key, 0) == 0)
        {
            PlayerPrefs.SetInt(key, 1);
        }
    }

    void OnEnemyKilled(TrackingEvent evt)
    {
        m_KillCount++;
    }

    public void AddScore(int points)
    {
        CurrentSession.Score += points;
        // The event carries the points just added, not the running total.
        EventManager.Instance.FireEvent(EventType.SCORE, new Hashtable() { { "point_scored", points } });
    }

    public void AddMoney(int amount)
    {
        // This path does not save; the money stays in memory until the run ends or some other save
        // happens.
        AddMoney(amount, false);
    }

    // save: the caller does not save the collection itself afterwards
    public void AddMoney(int amount, bool save)
    {
        CurrentSession.Money += amount;
        // The amount goes to both the run's count and the wallet; AddMoney(10) raises each of them
        // by 10.
        UserCollection.Instance.AddMoney(amount);

        if (save)
        {
            UserCollection.Instance.Save();
        }
    }

    // Called by every break: only the first one (the start gate) starts the run
    public void StartSession()
    {
        // Later calls return here, so only the first break to call starts the run.
        if (m_SessionStarted)
            return;

        m_SessionStarted = true;
        // MissionSuccess measures the completion time from here.
        m_StartTime = Time.time;

        UIGameplayController.Instance.ShowScreen((int)PanelName.InGame);

        bool missionMode = MapManager.Instance.MISSION_MODE;
        string levelId = missionMode ? MapManager.Instance.CurrentMission.MissionUniqueID : "Endless";
        // The enemy count is taken once, as the run starts.
        EventManager.Instance.FireEvent(new TE_LevelStartEvent(levelId, FindObjectsOfType(typeof(Enemy)).Length, CurrentSectionType));

        MedalsManager.Instance.InitGameSessionMedals();

        if (!missionMode)
        {
            // Incremented once per endless run, here at its start and not at its end.
            PlayerPrefs.SetInt("EndlessRunCount", PlayerPrefs.GetInt("EndlessRunCount", 0) + 1);
        }

        if (UserIntel.Instance != null)
        {
            UserIntel.Instance.StartGameplay();
        }
    }

    public void GameOver()
    {
        GameOver(false);
    }

    // continueDeclined: the continue offer has been made and refused or timed out (PanelContinue)
    public void GameOver(bool continueDeclined)
    {
        if (GameIsOver)
            return;

        GameIsOver = true;

        // One continue offer per endless run
        if (!continueDeclined && !m_ContinueOffered && !MapManager.Instance.MISSION_MODE)
        {
            m_ContinueOffered = true;
            // Returns before EndRun, so no LEVEL_END and no save happen until the continue offer
            // is resolved.
            UIGameplayController.Instance.ShowScreen((int)PanelName.Continue);
            PanelContinue.Instance.StartCountDown();
            return;
        }

        // The next widget and the buttons are shown by the callback, after the switch to the
        // game-over screen.
        UIGameplayController.Instance.ShowScreen((int)PanelName.GameOver, () =>
        {
            PanelGameOver.Instance.DisplayNextWidget();
            PanelGameOver.Instance.DisplayButtons();
        });
        PanelGameOver.Instance.m_ScoreDisplayer.text = CurrentScore.ToString();
        PanelGameOver.Instance.m_MoneyDisplayer.text = CurrentSession.Money.ToString();

        EndRun();

        if (!MapManager.Instance.MISSION_MODE)
        {
            // Only endless scores go to the leaderboard; the reply is only logged.
            Social.ReportScore(CurrentScore, GameConstants.LeaderboardIdAndroid, (bool success) =>
            {
                Debug.Log("Score reported : " + success);
            });
        }
    }

    // The player plays on from where he was caught
    public void Continue()
    {
        // Clears the flag so a later GameOver can act again, while m_ContinueOffered stays true,
        // so that next catch goes straight to the game-over screen.
        GameIsOver = false;
        FXManager.Instance.RemoveCage();

        if (UIGameplayController.Instance.CurrentlyDisplayedScreen != (int)PanelName.InGame)
        {
            UIGameplayController.Instance.ShowPreviousScreen();
        }

        // As the smoke bomb: a few moves hidden to leave the guard's sight
        PU_Camo camo = new GameObject().AddComponent<PU_Camo>();
        // The camouflage lasts 5 here, whatever a picked-up smoke bomb would last.
        camo.Duration = 5;
        camo.TriggerPowerUp();
    }

    public void Pause()
    {
        m_Paused = true;
        UIGameplayController.Instance.ShowScreen((int)PanelName.PauseMenu);
        EventManager.Instance.FireEvent(EventType.PAUSE_GAME);
    }

    public void MissionSuccess()
    {
        if (GameIsOver)
            return;

        GameIsOver = true;

        Mission mission = MapManager.Instance.CurrentMission;
        MissionResult result = new MissionResult(mission.MissionUniqueID);
        // Time since StartSession; if StartSession never ran, m_StartTime is 0 and this is simply
        // Time.time.
        result.CompletionTime = Time.time - m_StartTime;
        result.Completed = true;
        // The no-kill medal needs zero KILL_ENEMY events since Start, counted across the whole
        // scene.
        result.CompletedNoKill = m_KillCount == 0;

        UIGameplayController.Instance.ShowScreen((int)PanelName.SuccessMission);
        PanelSuccessMission.Instance.SetMissionAndDisplayissionInformations(mission, result);

        mission.SaveScore(result); // UserCollection keeps the best
        mission.ForceResultUpdate();

        EndRun();
    }

    void EndRun()
    {
        EventManager.Instance.FireEvent(EventType.LEVEL_END);
        // Both endings save the collection, so money earned during the run is written here.
        UserCollection.Instance.Save();
    }

    public void takeScreenShot()
    {
        ScreenshotManager.Instance.TakeScreenshot(CurrentSectionType, CurrentScore);
    }
}
