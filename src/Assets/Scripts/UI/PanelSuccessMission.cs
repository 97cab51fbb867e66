/*
 * Mission-success panel that compares this session with the stored best and reveals medals in a
 * timed chain. Setup resets every medal and shows the best and session times. It pops a new-record
 * badge when the session is faster or no best exists. After 1.5 s the chain starts: completion
 * medal, then no-kill medal, then perfect-time medal, each tweened in before the next step begins.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PanelSuccessMission : Panel
{
    #region Singleton

    public static PanelSuccessMission Instance;

    #endregion

    public GameObject NewHighScoreGO;
    public Text OldRecord;
    public Text SessionTime;
    public GameObject OldCompletedMedal;
    public GameObject OldPerfectTimeMedal;
    public GameObject OldNoKillMedal;
    public GameObject CurrentSessionCompletedMedal;
    public GameObject CurrentSessionPerfectTimeMedal;
    public GameObject CurrentSessionNoKillMedal;

    public Mission MissionToDisplay;
    public MissionResult CurrentSessionResult;

    public AudioClip SoundCompleted;
    public AudioClip SoundNoKill;
    public AudioClip SoundPerfectTime;
    public AudioClip MissingMedalSound;
    public AudioClip PerfectSound;
    public AudioClip WaitSound;
    public AudioClip NewRecord;

    void Awake()
    {
        Instance = this;
    }

    public void SetMissionAndDisplayissionInformations(Mission m, MissionResult sessionResult)
    {
        NewHighScoreGO.SetActive(false);

        OldCompletedMedal.SetActive(false);
        OldPerfectTimeMedal.SetActive(false);
        OldNoKillMedal.SetActive(false);

        CurrentSessionCompletedMedal.SetActive(false);
        CurrentSessionPerfectTimeMedal.SetActive(false);
        CurrentSessionNoKillMedal.SetActive(false);

        // When m is null, the previously stored MissionToDisplay and its best-time text are kept
        // and used below.
        if (m != null)
        {
            MissionToDisplay = m;

            // A completion time of -1 means no best is recorded, so no best text is shown.
            if (m.Result.CompletionTime == -1)
            {
                OldRecord.text = "";
            }
            else
            {
                OldRecord.text = "BEST : " + Toolbox.GetStringFromTime(m.Result.CompletionTime);
            }
        }

        SessionTime.text = Toolbox.GetStringFromTime(sessionResult.CompletionTime);
        CurrentSessionResult = sessionResult;

        float lastCompletionTime = MissionToDisplay.Result.CompletionTime;

        // The badge is activated unconditionally but at scale zero; it becomes visible only when
        // the record tween below grows it.
        NewHighScoreGO.SetActive(true);
        NewHighScoreGO.transform.localScale = Vector3.zero;

        // For example, a session of 42.5 against a best of 50 pops the badge, and a best of -1
        // pops it for any session time.
        if (CurrentSessionResult.CompletionTime < lastCompletionTime || lastCompletionTime == -1)
        {
            LeanTween.scale(NewHighScoreGO, new Vector3(1.5f,1.5f,1.5f), .2f).setOnComplete(
                (object x) => 
                { 
                    SoundManager.Instance.Play(NewRecord);
                    LeanTween.scale(NewHighScoreGO, new Vector3(1f, 1f, 1f), .3f).setEase(LeanTweenType.easeInOutCubic);
                }
            );
        }

        SoundManager.Instance.Play(WaitSound);
        // The first medal step starts 1.5 s after the wait sound.
        Invoke("animPart1", 1.5f);
    }

    public void animPart1()
    {
        // Without completion the chain stops here: only the missing-medal sound plays, and neither
        // later medal is shown.
        if (CurrentSessionResult.Completed)
        {
            CurrentSessionCompletedMedal.SetActive(true);
            CurrentSessionCompletedMedal.transform.localScale = Vector3.zero;
            
            // Each medal grows from zero to 1.5 in 0.2 s, then settles to 1 over 0.3 s, and only
            // then does the next step run.
            LeanTween.scale(CurrentSessionCompletedMedal, new Vector3(1.5f, 1.5f, 1.5f), .2f).setOnComplete(
                (object x) => 
                {
                    SoundManager.Instance.Play(SoundCompleted);
                    LeanTween.scale(CurrentSessionCompletedMedal, new Vector3(1f, 1f, 1f), .3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
                        (object y) => 
                        {
                            animPart2();
                        }
                    );
                }
            );
        }
        else
        {
            SoundManager.Instance.Play(MissingMedalSound);
        }
    }

    public void animPart2()
    {
        if (CurrentSessionResult.CompletedNoKill)
        {
            SoundManager.Instance.Play(SoundNoKill);

            CurrentSessionNoKillMedal.SetActive(true);
            CurrentSessionNoKillMedal.transform.localScale = Vector3.zero;

            LeanTween.scale(CurrentSessionNoKillMedal, new Vector3(1.5f, 1.5f, 1.5f), .2f).setOnComplete(
                (object x) =>
                {
                    LeanTween.scale(CurrentSessionNoKillMedal, new Vector3(1f, 1f, 1f), .3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
                        (object y) => 
                        {
                            animPart3();
                        }
                    );
                }
            );
        }
        else
        {
            // A missing no-kill medal still moves on to the perfect-time check after 0.5 s.
            Invoke("animPart3", 0.5f);
            SoundManager.Instance.Play(MissingMedalSound);
        }
    }

    public void animPart3()
    {
        // Perfect time needs a strictly lower time than TimeForPerfect; an equal time gets the
        // missing-medal sound.
        if (CurrentSessionResult.CompletionTime < MissionToDisplay.TimeForPerfect)
        {
            SoundManager.Instance.Play(SoundPerfectTime);

            CurrentSessionPerfectTimeMedal.SetActive(true);
            CurrentSessionPerfectTimeMedal.transform.localScale = Vector3.zero;

            LeanTween.scale(CurrentSessionPerfectTimeMedal, new Vector3(1.5f, 1.5f, 1.5f), .2f).setOnComplete(
                (object x) =>
                {
                    LeanTween.scale(CurrentSessionPerfectTimeMedal, new Vector3(1f, 1f, 1f), .3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
                        (object y) => {
                            SoundManager.Instance.Play(PerfectSound);
                        }
                    );
                }
            );
        }
        else
        {
            SoundManager.Instance.Play(MissingMedalSound);
        }
    }
}
