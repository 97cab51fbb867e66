/*
 * Drives Time.timeScale toward a target, either for a timed slow-motion burst or for a manual
 * slow-motion toggle, with matching sounds and kill vignette. Requests only set the target, start
 * time and transition length; Update eases timeScale toward the target and ends timed bursts.
 * Timing uses realtimeSinceStartup so the clock isn't slowed by the timeScale it changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour 
{

    public static TimeManager Instance;

    private int index = 0;
    public AudioClip SlowMoSoundEffect
    {
        get
        {
            // Integer Random.Range excludes its maximum, so the step is 1 to Count-1 and, with two
            // or more clips, the next differs from the last. Example: Count 4, index 2, step 3
            // gives 5 % 4 = 1. An empty list divides by zero.
            index += Random.Range(1, m_SlowMoSoundEffects.Count);
            index %= m_SlowMoSoundEffects.Count;
            return m_SlowMoSoundEffects[index];
        }
    }

    public List<AudioClip> m_SlowMoSoundEffects = new List<AudioClip>();
    public AudioClip m_AccelerateSoundEffect;
    


    private float m_TransitionDuration = 0.5f;
    private float m_TransitionStartTime;
    public float DefaultTransitionDuration = 0.5f;
    private float m_TargetTimeScale = 1f;

    private bool m_TemporarySlowDown = false;
    private float m_TemporaryEndTime;

    public float SlowedTimeScale = 0.25f;
    public float SlowMoMaxFrequency = 5f;

    void Awake()
    {
        Instance = this;
    }
	
	// Use this for initialization
	void Start () 
    {
        Time.timeScale = 1;
	}

    private bool isOn = false;
    private bool forceToggle = false;
	
	// Update is called once per frame
	void Update ()
    {
        if (m_TemporarySlowDown && Time.realtimeSinceStartup > m_TemporaryEndTime)
        {
            m_TargetTimeScale = 1;
            m_TemporarySlowDown = false;
            
            // UI - Kill Vignette
            FXManager.Instance.HideVignetteKill();
        }
        if (Time.timeScale != m_TargetTimeScale)
        {
            // Lerp clamps its fraction to 0..1 and starts from the current scale each frame, so
            // the change is front-loaded and lands exactly on the target once a full transition
            // duration has passed.
            float lerp = (Time.realtimeSinceStartup - m_TransitionStartTime) / m_TransitionDuration;
            Time.timeScale = Mathf.Lerp(Time.timeScale, m_TargetTimeScale, lerp);
        }
    }

    public void StartSlowMoEffect()
    {
        StartSlowMoEffect(SlowedTimeScale, 1);
    }

    public void StartSlowMoEffect(float timescale, float duration)
    {
        StartSlowMoEffect(timescale, duration, DefaultTransitionDuration);
    }
    
    public void StartSlowMoEffect(float timescale, float duration, float transitionDuration)
    {
        // While manual slow motion is on, timed bursts are ignored.
        if(forceToggle)
        {
            return;
        }

        m_TemporarySlowDown = true;
        if (duration == 0)
        {
            duration = 1;
        }
        m_TransitionStartTime = Time.realtimeSinceStartup;
        m_TransitionDuration = transitionDuration;
        m_TargetTimeScale = timescale;
        m_TemporaryEndTime = Time.realtimeSinceStartup + duration;
        SoundManager.Instance.Play(SlowMoSoundEffect);

        // UI - Kill Vignette
        FXManager.Instance.ShowVignetteKill();
    }

    public void ToggleSlowMotion()
    {
        if(isOn)
        {
            DisableSlowMo();
        }
        else
        {
            EnableSlowMo();
        }
    }

    public void EnableSlowMo()
    {
        forceToggle = true;
        // Manual mode cancels any running burst and its vignette, so Update won't restore normal
        // speed when the burst would have ended.
        if (m_TemporarySlowDown)
        {
            FXManager.Instance.HideVignetteKill();
        }
        m_TemporarySlowDown = false;
        m_TransitionDuration = DefaultTransitionDuration;
        m_TransitionStartTime = Time.realtimeSinceStartup;
        m_TargetTimeScale = SlowedTimeScale;
        SoundManager.Instance.Play(SlowMoSoundEffect);
        isOn = true;
    }

    public void DisableSlowMo()
    {
        forceToggle = false;
        m_TransitionDuration = DefaultTransitionDuration;
        m_TransitionStartTime = Time.realtimeSinceStartup;
        m_TargetTimeScale = 1;
        SoundManager.Instance.Play(m_AccelerateSoundEffect);
        isOn = false;
    }
}
