/*
 * Plays UI and game sound effects through the one AudioSource on this object, honouring the
 * player's sound-effects setting. Pitch follows time scale every frame, so effects slow down
 * during slow motion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
    public static SoundManager Instance;

    AudioSource MenuSoundAudioSource;
    float m_Pitch = 1f;

    // add your sounds in the three groups.
    #region Sound Management

    [Header("Misc Sounds")]
    public AudioClip OrbRainSound;
    public AudioClip CarouselClickSound;
    public AudioClip ShakeSound;
    public AudioClip AddMoneySound;
    public AudioClip DailyChallengeComplete;
    public AudioClip ChestOpenSound;
    public AudioClip PowerUpSound;
    public AudioClip TeleportSound;
    public AudioClip ScreenshotSound;
    public AudioClip OrbBonusSound;
    public AudioClip SecondChanceSound;
    public AudioClip EpicDrums;

    public List<AudioClip> MissionStartSounds = new List<AudioClip>();
    public AudioClip MissionStartSound
    {
        get
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
            // chosen; an empty list throws.
            return MissionStartSounds[UnityEngine.Random.Range(0, MissionStartSounds.Count)];
        }
    }

    [Header("Enemy Sounds")]
    public AudioClip Basic_Move;
    public AudioClip Statue_Move;
    public AudioClip ArmoredHit;

    [Header("Power Up Sounds")]
    public AudioClip CamoStart;
    public AudioClip CamoEnd;

    public AudioClip CloneStart;

    #endregion

    void Awake()
    {
        Instance = this;
        MenuSoundAudioSource = GetComponent<AudioSource>();
    }

    public void SetPitch(float p)
    {
        m_Pitch = p;
    }

    void Update()
    {
        // Example: pitch 1 and timeScale 0.25 give 0.25, so playing clips run at a quarter speed.
        MenuSoundAudioSource.pitch = m_Pitch * Time.timeScale;
    }

    public void Play(AudioClip clip)
    {
        // With sound effects off nothing plays; a null source or clip is ignored.
        if(!UserConfig.SoundFX)
        {
            return;
        }
        if(MenuSoundAudioSource != null && clip != null)
        {
            MenuSoundAudioSource.PlayOneShot(clip);
        }
    }

    public void PlayInLoop(AudioClip clip)
    {
        if (!UserConfig.SoundFX)
        {
            return;
        }
        if (MenuSoundAudioSource != null && clip != null)
        {
            // Replaces the source's main clip; one-shots from Play share this same source.
            MenuSoundAudioSource.loop = true;
            MenuSoundAudioSource.clip = clip;
            MenuSoundAudioSource.Play();
        }
    }

    public void StopLooping()
    {
        MenuSoundAudioSource.loop = false;
        MenuSoundAudioSource.Stop();
    }

    public void PlayAtVolume(AudioClip clip, float volume)
    {
        if (!UserConfig.SoundFX)
        {
            return;
        }
        if (MenuSoundAudioSource != null && clip != null)
        {
            // volume scales this one clip only, on top of the source's own volume.
            MenuSoundAudioSource.PlayOneShot(clip, volume);
        }
    }
}
