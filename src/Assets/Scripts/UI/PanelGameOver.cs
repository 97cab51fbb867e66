/*
 * Game-over panel that uses Invoke timers to reveal three challenge widgets one at a time and then
 * take a screenshot. Each DisplayNextWidget call advances a counter. Steps 1 to 3 each show a
 * widget, hiding the previous one and saving challenges from step 2 on. Step 4 hides the last
 * widget and captures the screen. The panel also shows sign-in or feature buttons according to
 * Google Play Games authentication. Mission mode swaps the leaderboard button for a menu button.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class PanelGameOver : Panel
{
    #region Singleton

    public static PanelGameOver Instance;

    #endregion

    public Text m_ScoreDisplayer;
    public Text m_MoneyDisplayer;
    public MobileChallengeDisplayer m_ChallengeDisplayer1;
    public MobileChallengeDisplayer m_ChallengeDisplayer2;
    public MobileChallengeDisplayer m_ChallengeDisplayer3;

    public GameObject Button_Leaderboard;
    public GameObject Button_Menu;

	#region Private Interface
    /// <summary>
    /// Counts DisplayNextWidget calls; this class does not reset it, so the sequence runs once per
    /// panel instance.
    /// </summary>
    private int displayedWidget = 0;
	#endregion


    public GameObject SIGNIN;
    public GameObject FEATURES;

    public Button_SignInOutGoogle signInButton;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_ChallengeDisplayer1.HideWidgetInstantly();
        m_ChallengeDisplayer2.HideWidgetInstantly();
        m_ChallengeDisplayer3.HideWidgetInstantly();

        if (MapManager.Instance.MISSION_MODE)
        {
            Button_Leaderboard.SetActive(false);
            Button_Menu.SetActive(true);
        }
        else
        {
            Button_Leaderboard.SetActive(true);
            Button_Menu.SetActive(false);
        }
    }

    public void DisplayNextWidget()
    {
        bool hasToDelayNextWidget = false;
        displayedWidget++;

        if (displayedWidget == 1)
        {
            m_ChallengeDisplayer1.DisplayWidget();

            // A completed challenge (progression 1) whose reward is still uncollected holds this
            // widget for 5 seconds instead of 2.
            if (ChallengesManager.Instance.Daily1.GetProgression() == 1 &&
                !ChallengesManager.Instance.Daily1.RewardCollected)
            {
                hasToDelayNextWidget = true;
            }
        }
        else if (displayedWidget == 2)
        {
            ChallengesManager.Instance.SaveAllChallenges();
            m_ChallengeDisplayer1.HideWidget();
            m_ChallengeDisplayer2.DisplayWidget();

            if (ChallengesManager.Instance.Daily2.GetProgression() == 1 &&
                !ChallengesManager.Instance.Daily2.RewardCollected)
            {
                hasToDelayNextWidget = true;
            }
        }
        else if (displayedWidget == 3)
        {
            ChallengesManager.Instance.SaveAllChallenges();
            m_ChallengeDisplayer2.HideWidget();
            m_ChallengeDisplayer3.DisplayWidget();

            if (ChallengesManager.Instance.Weekly.GetProgression() == 1 &&
                !ChallengesManager.Instance.Weekly.RewardCollected)
            {
                hasToDelayNextWidget = true;
            }
        }
        else if (displayedWidget == 4)
        {
            ChallengesManager.Instance.SaveAllChallenges();
            m_ChallengeDisplayer3.HideWidget();
            GameManager.Instance.takeScreenShot();
        }

        // Only steps 1 to 3 schedule another call. Cancelling first keeps at most one
        // DisplayNextWidget pending, for example when AddTimeBeforeNextWidget already scheduled
        // one.
        if (displayedWidget < 4)
        {
            CancelInvoke("DisplayNextWidget");

            if (hasToDelayNextWidget)
            {
                Invoke("DisplayNextWidget", 5f);
            }
            else
            {
                Invoke("DisplayNextWidget", 2f);
            }
        }
    }

    public void AddTimeBeforeNextWidget()
    {
        // Replaces any pending step with a single step 3 seconds from now.
        CancelInvoke("DisplayNextWidget");
        Invoke("DisplayNextWidget", 3f);
    }

    public void DisplayButtons()
    {
        // Cancelling and re-registering on each call keeps exactly one repeating refresh alive, so
        // the buttons recheck authentication every second after the first call.
        CancelInvoke("DisplayButtons");
        InvokeRepeating("DisplayButtons", 1f, 1f);

        signInButton.UpdateDisplay();

        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            SIGNIN.SetActive(false);
            FEATURES.SetActive(true);
        }
        else
        {
            SIGNIN.SetActive(true);
            FEATURES.SetActive(false);
        }
    }
}
