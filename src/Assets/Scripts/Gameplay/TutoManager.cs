/*
 * Drives tutorial hints on a UI layer: a finger sprite that repeatedly mimes a tap, slide or dash
 * gesture, banner pictograms, and a sliding feedback-text panel. Other code reaches it through the
 * static Instance set in Awake, which also hides the whole object until DisplayTuto turns it on.
 * Each gesture is a LeanTween chain restarted by InvokeRepeating, and HideTuto cancels both the
 * invokes and the finger's tweens so a new hint never stacks on an old one. The feedback panel is
 * handled separately: PlayFeedbackText slides it in from the left, HideFeedbackText slides it out
 * to the right, and both use ltid to stop each other's tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoManager : MonoBehaviour
{
    /// <summary>
    /// Last instance to run Awake; TutoZone calls through it without a null check, so this object
    /// must exist in the scene.
    /// </summary>
    public static TutoManager Instance;
    
    public GameObject fingerSprite;
    public GameObject fingerSplash;
    public GameObject fingerTrail;
    public float fingerMovementOffset = 0.0f;

    public GameObject pictoRun;
    public GameObject pictoDash;
    public GameObject pictoBanner;
    public GameObject pictoBannerSmall;

    private GameObject m_SelfGameObject;
    public bool InTutorial;

    /// <summary>
    /// LeanTween id of the feedback panel's latest slide; -1 until the first slide starts.
    /// </summary>
    private int ltid = -1;
    /// <summary>
    /// Finger's local position from the scene, captured before any tween moves it; every gesture
    /// snaps back here at the start of each repetition.
    /// </summary>
    private Vector3 fingerDefaultPos;
    
    public Text feedbackText;
    public GameObject feedbackTextPanel;

    void Awake()
    {
        Instance = this;

        m_SelfGameObject = gameObject;
        // Starts hidden; DisplayTuto reactivates it before showing any hint.
        m_SelfGameObject.SetActive(false);

        fingerDefaultPos = fingerSprite.transform.localPosition;
    }

	void Start ()
    {
	
	}

    /// <summary>
    /// Stops every gesture loop and hides the finger and pictograms; pictoBannerSmall, fingerTrail
    /// and the feedback panel are left as they are, and InTutorial stays set.
    /// </summary>
    public void HideTuto()
    {
        // CancelInvoke by name only stops invokes scheduled on this component, so each looping
        // method is listed here.
        CancelInvoke("MakeFingerTap");
        CancelInvoke("MakeFingerSlideUp");
        CancelInvoke("MakeFingerSlideRight");
        CancelInvoke("MakeFingerSlideLeft");

        pictoRun.SetActive(false);
        pictoDash.SetActive(false);
        pictoBanner.SetActive(false);
        fingerSprite.SetActive(false);
        fingerSplash.SetActive(false);

        CancelInvoke("DashAnimation");
        // Kills any half-run tween chain so its completion callbacks can't show the splash again
        // after hiding.
        LeanTween.cancel(fingerSprite.gameObject);
    }

    public void DisplayTuto(int n)
    {
        InTutorial = true;
        m_SelfGameObject.SetActive(true);
        // Clears the previous hint first; InvokeRepeating would otherwise add a second loop next
        // to the one already running.
        HideTuto();
        
        // Only 1, 2, 3 and 5 start a hint; any other value leaves the tutorial object active but
        // showing nothing after HideTuto.
        switch(n)
        {
            case 01:
                DisplayTuto1();
                break;
            case 02:
                DisplayTuto2();
                break;
            case 03:
                DisplayTuto3();
                break;
            case 05:
                DisplayTuto5();
                break;
            default:
                break;
        }
    }

    public void DisplayTuto1()
    {
        pictoBanner.SetActive(true);
        // Each tap cycle lasts 0.2 + 0.1 + 0.2 = 0.5 s, so with a 0.5 s period the taps run back
        // to back.
        InvokeRepeating("MakeFingerTap", 0.0f, 0.5f);
    }

    public void DisplayTuto2()
    {
        pictoBanner.SetActive(true);
        // A slide cycle takes 0.2 + 0.6 + 0.2 = 1.0 s, leaving a 0.4 s pause before the next one
        // starts.
        InvokeRepeating("MakeFingerSlideRight", 0.0f, 1.4f);
    }

    // STOP SLIDE

    public void DisplayTuto3()
    {
        StopSlide();
    }

    public void DisplayTuto5()
    {
        pictoDash.SetActive(true);
        pictoBanner.SetActive(true);
        // The dash cycle lasts 0.2 + 1 + 0.6 + 0.2 = 2.0 s, followed by a 1 s pause within the 3 s
        // period.
        InvokeRepeating("DashAnimation", 0.0f, 3f);
    }

    void DisplaySlide()
    {

    }

    void MakeFingerTap()
    {
        fingerSprite.gameObject.SetActive(true);
        fingerSprite.transform.localPosition = fingerDefaultPos;

        // Press: shrinks to 0.75 over 0.2 s. The second scale to the same size changes nothing and
        // acts as a 0.1 s hold while the splash shows, then the finger grows back to full size.
        LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setOnComplete((w) =>
        {
            fingerSplash.SetActive(true);
            LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.1f).setOnComplete((t) =>
            {
                fingerSplash.SetActive(false);
                LeanTween.scale(fingerSprite.gameObject, Vector3.one, 0.2f);
            });
        });
        
    }

    void MakeFingerSlideUp()
    {
        fingerSprite.gameObject.SetActive(true);
        fingerSprite.transform.localPosition = fingerDefaultPos;

        LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setOnComplete((w) =>
        {
            fingerSplash.SetActive(true);
            // The target is an absolute local Y of -200, not an offset from fingerDefaultPos.
            LeanTween.moveLocalY(fingerSprite.gameObject, -200 , 0.6f).setOnComplete((t) =>
            {
                fingerSplash.SetActive(false);
                LeanTween.scale(fingerSprite.gameObject, Vector3.one, 0.2f);
            });
        });
    }

    void MakeFingerSlideRight()
    {
        fingerSprite.gameObject.SetActive(true);
        fingerSprite.transform.localPosition = fingerDefaultPos;

        // Drops tweens left from the previous cycle so they can't fight the position reset or fire
        // stale callbacks.
        LeanTween.cancel(fingerSprite.gameObject);

        LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setOnComplete((w) =>
        {
            fingerSplash.SetActive(true);
            // Moves to local X 100, absolute rather than relative to the start; the left variant
            // mirrors this with -100.
            LeanTween.moveLocalX(fingerSprite.gameObject, 100, 0.6f).setOnComplete((t) =>
            {
                fingerSplash.SetActive(false);
                LeanTween.scale(fingerSprite.gameObject, Vector3.one, 0.2f);
            });
        });
    }

    void MakeFingerSlideLeft()
    {
        fingerSprite.gameObject.SetActive(true);
        fingerSprite.transform.localPosition = fingerDefaultPos;

        LeanTween.cancel(fingerSprite.gameObject);

        LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setOnComplete((w) =>
        {
            fingerSplash.SetActive(true);
            LeanTween.moveLocalX(fingerSprite.gameObject, -100, 0.6f).setOnComplete((t) =>
            {
                fingerSplash.SetActive(false);
                LeanTween.scale(fingerSprite.gameObject, Vector3.one, 0.2f);
            });
        });
    }

    public void DashAnimation()
    {
        fingerSprite.gameObject.SetActive(true);
        fingerSprite.transform.localPosition = fingerDefaultPos;

        LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setOnComplete((w) =>
        {
            fingerSplash.SetActive(true);
            // A same-size scale used as a 1 s hold with the splash visible.
            LeanTween.scale(fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 1f).setOnComplete((w2) =>
            {
                // The finger was reset to fingerDefaultPos, so this tween keeps Y where it is and
                // in effect adds another 0.6 s hold before the release.
                LeanTween.moveLocalY(fingerSprite.gameObject, fingerDefaultPos.y, 0.6f).setOnComplete((t) =>
                {
                    fingerSplash.SetActive(false);
                    LeanTween.scale(fingerSprite.gameObject, Vector3.one, 0.2f);
                });
            });
        });
    }

    /// <summary>
    /// Shrinks the finger to nothing over 0.1 s, shows the trail object and sets the finger's world
    /// position to (2000, 0).
    /// </summary>
    void StopSlide()
    {
        LeanTween.cancel(fingerSprite.gameObject);
        LeanTween.scale(fingerSprite.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 0.1f);
        fingerTrail.gameObject.SetActive(true);
        fingerSprite.transform.position = new Vector2(2000, 0);
    }

    /// <summary>
    /// Shows textTodisplay on one of the two banners and slides the panel in, playing soundOnArrive
    /// when it lands. A positive duration schedules an automatic hide after that many seconds; zero
    /// or less leaves it up until HideFeedbackText is called.
    /// </summary>
    public void PlayFeedbackText(string textTodisplay, AudioClip soundOnArrive, float duration, bool smallBanner)
    {
               
        if(smallBanner)
        {
            pictoBannerSmall.SetActive(true);
            pictoBanner.SetActive(false);
        }
        else
        {
            pictoBannerSmall.SetActive(false);
            pictoBanner.SetActive(true);
        }

        feedbackText.text = textTodisplay;

        // Always restarts from one canvas width to the left, even if the panel was mid-slide.
        feedbackTextPanel.transform.localPosition = new Vector2(-UIGameplayController.UICanvasWidth, feedbackTextPanel.transform.localPosition.y);
        
        // Stops a running show or hide slide so two tweens never drive the panel at once.
        if (ltid != -1)
            LeanTween.cancel(ltid);

        // Random.Range with int bounds excludes the upper one, so this picks an index from 0 to
        // Count - 1; TransitionSoundFX needs at least one clip.
        SoundManager.Instance.Play(UIGameplayController.Instance.TransitionSoundFX[Random.Range(0, UIGameplayController.Instance.TransitionSoundFX.Count)]);

        ltid = LeanTween.moveLocalX(feedbackTextPanel, 0, 0.2f).setEase(LeanTweenType.easeInOutCirc).setOnComplete((w) =>
        {
            SoundManager.Instance.Play(soundOnArrive);
        }).id;

        // Removes a pending hide from an earlier message so it can't cut this one short.
        CancelInvoke("HideFeedbackText");

        if (duration > 0)
            Invoke("HideFeedbackText", duration);
    }

    /// <summary>
    /// Slides the panel one canvas width to the right, where it stays active; the next
    /// PlayFeedbackText jumps it back to the left side.
    /// </summary>
    public void HideFeedbackText()
    {        
        CancelInvoke("HideFeedbackText");

        if (ltid != -1)
            LeanTween.cancel(ltid);

        SoundManager.Instance.Play(UIGameplayController.Instance.TransitionSoundFX[Random.Range(0, UIGameplayController.Instance.TransitionSoundFX.Count)]);
        ltid = LeanTween.moveLocalX(feedbackTextPanel, UIGameplayController.UICanvasWidth, 0.2f).id;
    }
}
