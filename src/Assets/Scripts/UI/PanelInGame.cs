/*
 * In-run panel that slides a challenge widget in from the left when a daily or weekly challenge
 * completes, fills its progression, then slides it out to the right. Listeners attach to the three
 * challenges' completion events straight away if the challenges are ready, otherwise when
 * CHALLENGES_READY fires. OnDestroy detaches both kinds of listener. Invoke timers schedule the
 * hide. TryOpenReward cancels a pending hide and brings the widget back for a reward claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInGame : Panel
{
    #region Singleton

    public static PanelInGame Instance;

    #endregion

    public ChallengeDisplayer m_ChallengeDisplayer;
    public AudioClip WidgetSlideInSound;
    public AudioClip WidgetSlideOutSound;

    public RectMask2D Mask;

    // Awake, not Start: the panel listens from the scene's load, before the run's start shows it and fires LEVEL_START
    void Awake()
    {
        Instance = this;
        // Parks the widget one canvas width left of centre with its chest hidden, so it starts off
        // screen.
        HideWidgetInstantly();

        if (ChallengesManager.Instance.ChallengesAreReady)
        {
            RegisterListeners(null);
        }
        else
        {
            EventManager.Instance.Listen(EventType.CHALLENGES_READY, RegisterListeners);
        }
    }

    public void RegisterListeners(TrackingEvent t)
    {
        // A missing challenge logs an error and is skipped, and the other two are still listened
        // to.
        if (ChallengesManager.Instance.Daily1 != null)
        {
            ChallengesManager.Instance.Daily1.OnChallengeComplete += DisplayWidget1;
        }
        else
        {
            Debug.LogError("No Daily 1 to listen to.");
        }
        if (ChallengesManager.Instance.Daily2 != null)
        {
            ChallengesManager.Instance.Daily2.OnChallengeComplete += DisplayWidget2;
        }
        else
        {
            Debug.LogError("No Daily 2 to listen to.");
        }
        if (ChallengesManager.Instance.Weekly != null)
        {
            ChallengesManager.Instance.Weekly.OnChallengeComplete += DisplayWidget3;
        }
        else
        {
            Debug.LogError("No Weekly to listen to.");
        }
    }

    void OnDestroy()
    {
        EventManager.Instance.Forget(EventType.CHALLENGES_READY, RegisterListeners);
        if (ChallengesManager.Instance.Daily1 != null)
        {
            ChallengesManager.Instance.Daily1.OnChallengeComplete -= DisplayWidget1;
        }
        if (ChallengesManager.Instance.Daily2 != null)
        {
            ChallengesManager.Instance.Daily2.OnChallengeComplete -= DisplayWidget2;
        }
        if (ChallengesManager.Instance.Weekly != null)
        {
            ChallengesManager.Instance.Weekly.OnChallengeComplete -= DisplayWidget3;
        }
    }

    public void HideWidgetInstantly()
    {
        m_ChallengeDisplayer.ChestGO.SetActive(false);
        m_ChallengeDisplayer.transform.localPosition = new Vector3(-UIGameplayController.UICanvasWidth, m_ChallengeDisplayer.transform.localPosition.y, m_ChallengeDisplayer.transform.localPosition.z);
    }

    public void DisplayWidget1()
    {
        m_ChallengeDisplayer.ChestGO.SetActive(true);
        // The three handlers differ only in the RunningChallengeIndex they set: 1 for Daily1, 2
        // for Daily2 and 3 for Weekly.
        m_ChallengeDisplayer.RunningChallengeIndex = 1;
        DisplayWidget();
    }

    public void DisplayWidget2()
    {
        m_ChallengeDisplayer.ChestGO.SetActive(true);
        m_ChallengeDisplayer.RunningChallengeIndex = 2;
        DisplayWidget();
    }

    public void DisplayWidget3()
    {
        m_ChallengeDisplayer.ChestGO.SetActive(true);
        m_ChallengeDisplayer.RunningChallengeIndex = 3;
        DisplayWidget();
    }

    public void DisplayWidget()
    {
        SoundManager.Instance.Play(WidgetSlideInSound);
        m_ChallengeDisplayer.DisplayInformations();

        // Slides from off screen to x 0 in half a second. Progression is filled only once the
        // slide ends. The hide then waits three times the fill sound's length, so a 1 s clip keeps
        // the widget shown for 3 s.
        LeanTween.moveLocalX(m_ChallengeDisplayer.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBounce).setOnComplete(
            (object w) =>
            {
                m_ChallengeDisplayer.DisplayProgression();
                Invoke("HideChallenge", 3 * m_ChallengeDisplayer.FillSound.length);
            }
        );
    }

    public void HideChallenge()
    {
        SoundManager.Instance.Play(WidgetSlideOutSound);
        // Exits one canvas width to the right, not back to the left where HideWidgetInstantly
        // parks it.
        LeanTween.moveLocalX(m_ChallengeDisplayer.gameObject, UIGameplayController.UICanvasWidth, 0.5f);
    }

    public void TryOpenReward()
    {
        // Cancelling the pending hide stops the widget leaving mid-claim. After a quick 0.15 s
        // return and the reward attempt, it hides again 2 s later.
        CancelInvoke("HideChallenge");
        LeanTween.moveLocalX(m_ChallengeDisplayer.gameObject, 0, 0.15f).setOnComplete(
            (object w) =>
            {
                m_ChallengeDisplayer.TryObtainReward();
                Invoke("HideChallenge", 2);
            }
        );
    }

    public void DisableMask()
    {
        Mask.enabled = false;
    }
}
