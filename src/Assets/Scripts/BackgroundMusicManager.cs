/*
 * Singleton that plays one of two background tracks chosen at random: first an intro clip, then a
 * looping clip. Once SkipIntro is called it uses faster loop variants instead. Awake registers the
 * instance, caches the AudioSource and its starting volume, and applies the ambient sound setting;
 * Start then picks the track and begins playback. Volume fades go through a single LeanTween value
 * tween whose id is kept, so a new fade cancels the previous one.
 */
using UnityEngine;

public class BackgroundMusicManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so the last awakened instance wins.
    /// </summary>
    public static BackgroundMusicManager Instance;
    public AudioClip Intro1;
    public AudioClip Intro2;
    public AudioClip Loop1;
    public AudioClip Loop2;
    public AudioClip Loop1Fast;
    public AudioClip Loop2Fast;

    int currentMusic;
    AudioSource m_AudioSource;

    bool skipIntro = false;
    /// <summary>
    /// Volume read from the AudioSource in Awake; FadeInVolume fades back up to it.
    /// </summary>
    float defaultVolume;
    /// <summary>
    /// Id of the most recent fade tween, or -1 when none has been started.
    /// </summary>
    int ltid = -1;

    void Awake()
    {
        Instance = this;
        m_AudioSource = this.GetComponent<AudioSource>();
        defaultVolume = m_AudioSource.volume;
        CheckAmbientState();
    }

    void Start()
    {
        {
            // Random.Range with int arguments excludes the upper bound, so currentMusic is 1 or 2.
            currentMusic = UnityEngine.Random.Range(1, 3);
            if (skipIntro)
            {
                PlayLoop();
            }
            else
            {
                PlayIntro();
            }
        }
    }

    public void SkipIntro()
    {
        this.skipIntro = true;
        m_AudioSource.Pause();
        // CancelInvoke drops the PlayLoop call scheduled by PlayIntro, so the paused intro does
        // not hand over to a loop on its own.
        CancelInvoke();

    }

    void Update()
    {
    }

    public void PlayIntro()
    {
        if (currentMusic == 1)
        {
            m_AudioSource.clip = Intro1;
            m_AudioSource.Play();
            // Starts the loop a quarter second before the intro ends; for example, a 10 s intro
            // hands over at 9.75 s.
            Invoke("PlayLoop", Intro1.length - .25f);
        }
        else
        {
            m_AudioSource.clip = Intro2;
            m_AudioSource.Play();
            Invoke("PlayLoop", Intro2.length - .25f);
        }
    }
    public void PlayLoop()
    {
        if (currentMusic == 1)
        {
            // After SkipIntro the fast variant of the same track is used.
            if (skipIntro)
            {
                m_AudioSource.clip = Loop1Fast;
            }
            else
            {
                m_AudioSource.clip = Loop1;
            }
            m_AudioSource.loop = true;
            m_AudioSource.Play();
        }
        else
        {
            if (skipIntro)
            {
                m_AudioSource.clip = Loop2Fast;

            }
            else
            {
                m_AudioSource.clip = Loop2;
            }
            m_AudioSource.loop = true;
            m_AudioSource.Play();
        }
    }

    public void CheckAmbientState()
    {
        // Disabling the source silences it; re-enabling restarts playback only if the source is
        // not already playing.
        if (!UserConfig.AmbiantSound)
        {
            m_AudioSource.enabled = false;
        }
        else if (!m_AudioSource.isPlaying)
        {
            m_AudioSource.enabled = true;
            m_AudioSource.Play();
        }
    }

    public void FadeInVolume(float duration)
    {
        FadeVolume(0f, defaultVolume, duration);
    }
    public void FadeOutVolume(float duration)
    {
        // Starts from the current volume, so an interrupted fade-in fades out without a jump.
        FadeVolume(m_AudioSource.volume, 0f, duration);
    }

    public void FadeVolume(float fromVolume, float toVolume, float duration)
    {
        // Cancelling the stored tween stops an earlier fade, so two tweens never fight over the
        // volume.
        if (ltid != -1)
        {
            LeanTween.cancel(ltid);
        }
        ltid = LeanTween.value(this.gameObject, updateVolume, fromVolume, toVolume, duration).id;
    }

    void updateVolume(float v)
    {
        m_AudioSource.volume = v;
    }
}
