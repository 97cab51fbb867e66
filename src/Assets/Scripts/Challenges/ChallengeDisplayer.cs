/*
 * UI widget for one running challenge, picked by RunningChallengeIndex from ChallengesManager's
 * Daily1, Daily2 or Weekly slot, which both display methods re-read on each call.
 * DisplayInformations fills the description and remaining time. DisplayProgression tweens the
 * slider toward the challenge's progress and, once the challenge is complete, either shows an
 * opened chest or plays the fill animation. TryObtainReward collects the reward once, opens the
 * chest, grants orbs one at a time through delayed OrbFX calls and saves; any other tap shakes the
 * widget.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Challenge visualisation script
/// </summary>
public class ChallengeDisplayer : MonoBehaviour
{
    public Text m_Description;
    public Slider m_Slider;
    public GameObject FXGO;
    public ParticleSystem m_ParticleComplete;
    public AudioClip FillSound;
    public Text RemainingTime;
    private Challenge DisplayedChallenge;
    /// <summary>
    /// 1 selects Daily1, 2 Daily2 and 3 Weekly; any other value logs an error and leaves the
    /// previously displayed challenge in place.
    /// </summary>
    public int RunningChallengeIndex;
    /// <summary>
    /// Slider value recorded when progress reaches 1; it is the start point of the completion fill
    /// tween.
    /// </summary>
    float lastSliderValueBeforeFull;

    /// <summary>
    /// Id of the shake tween, checked so a new shake does not start while one is still running.
    /// </summary>
    int tweenshake;

    float lastOrbFXTime;
    public GameObject ChestGO;
    public GameObject ChestTopLidGO;
    public float ShakeDuration = 0.05f;
    public ParticleSystem explosionScore;
    public LensFlare ChestLensFlare;

    void Start()
    {
        FXGO.SetActive(false);
    }

    public void GetChallengeFromManager()
    {
        switch(RunningChallengeIndex)
        {
            case 1:
                DisplayedChallenge = ChallengesManager.Instance.Daily1;
                break;
            case 2:
                DisplayedChallenge = ChallengesManager.Instance.Daily2;
                break;
            case 3:
                DisplayedChallenge = ChallengesManager.Instance.Weekly;
                break;
            default:
                Debug.LogError("[Challenge Displayer] You should be using index 1 for Daily1, 2 for Daily 2, 3 for Weekly.");
                break;
        }
    }

    public void DisplayProgression()
    {
        DisplayProgression(false);
    }

    /// <summary>
    /// Displays the progression.
    /// </summary>
    /// <param name="inSilence">If set to <c>true</c> in silence.</param>
    public void DisplayProgression(bool inSilence)
    {
        GetChallengeFromManager();
        if (DisplayedChallenge != null)
        {
            float newValue = DisplayedChallenge.GetProgression();
            // Exact float comparison, so progress just under 1 takes the tween branch below.
            if (newValue == 1f)
            {
               
                //check if slider value was already full when the player get the reward
                if (lastSliderValueBeforeFull == 1)
                {
                    // Resetting to 0.5 makes the next completion fill start from halfway rather
                    // than from full.
                    m_Slider.value = 0.5f;
                }
                lastSliderValueBeforeFull = m_Slider.value;
                if (DisplayedChallenge.RewardCollected)
                {
                    m_Slider.value = newValue;
                    FXGO.SetActive(false);
                    OpenChestInstantly();

                }
                else if (!inSilence)
                {
                    PlayCompleteAnimation();
                }
            }
            else
            {
                // The tween lasts exactly as long as the fill sound clip.
                LeanTween.value(this.gameObject, updateSliderValue, m_Slider.value, newValue, FillSound.length);
            }
        }
    }

    /// <summary>
    /// Displays the information.
    /// </summary>
    public void DisplayInformations()
    {
        GetChallengeFromManager();
        if (DisplayedChallenge != null)
        {
            m_Description.text = DisplayedChallenge.Description;
            RemainingTime.text = LanguageManager.LocalizedText_Remaining + " : " + DisplayedChallenge.RemainingTimeString; 
        }
    }

    public void PlayCompleteAnimation()
    {
        SoundManager.Instance.Play(FillSound);
        ChestTopLidGO.transform.localEulerAngles = new Vector3(0, 0, 0);
        ChestLensFlare.brightness = 0f;
        FXGO.SetActive(false);
        // When the fill finishes, the completion sound plays and the FX object scales up from zero
        // over 0.25 s.
        LeanTween.value(this.gameObject, updateSliderValue, lastSliderValueBeforeFull, 1f, FillSound.length).setEase(LeanTweenType.easeOutCirc).setOnComplete(delegate (object w)
        {
            SoundManager.Instance.Play(SoundManager.Instance.DailyChallengeComplete);
            FXGO.SetActive(true);
            FXGO.transform.localScale = Vector3.zero;
            LeanTween.scale(FXGO, Vector3.one, .25f);
        });
    }

    private void updateSliderValue(float v)
    {
        m_Slider.value = v;
    }

    public void TryObtainReward()
    {
        // No challenge, or progress below 1, falls through to the shake.
        if (DisplayedChallenge != null
            && DisplayedChallenge.GetProgression() >= 1)
        {
            if (DisplayedChallenge.RewardCollected)
            {
                Shake();
            }
            else
            {
                // CollectReward returns null if the reward was already collected. A reward with
                // zero money is still marked collected but opens no chest and triggers no save.
                Reward reward = DisplayedChallenge.CollectReward();
                if (reward != null
                    && reward.money > 0)
                {
                    OpenChest(reward.money);
                    ChallengesManager.Instance.SaveAllChallenges();
                }
            }
           
        }
        else
        {
            //shakeee
            Shake();
        }
    }

    public void Shake()
    {
        SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
        if (!LeanTween.isTweening(tweenshake))
        {
            // Moves 5 units right and back with a ping-pong loop count of 3.
            tweenshake = LeanTween.moveLocalX(this.gameObject, this.transform.localPosition.x + 5f, ShakeDuration).setLoopPingPong(3).id;
        }
    }
    void OrbFX()
    {
        lastOrbFXTime = Time.time;
        UserCollection.Instance.AddMoney(1);
    }

    public void OpenChest(int OrbsInChest)
    {
        SoundManager.Instance.Play(SoundManager.Instance.ChestOpenSound);
         LeanTween.rotateLocal(ChestTopLidGO, new Vector3(-90, 0, 0), .2f).setEase(LeanTweenType.easeOutCirc);
         LeanTween.value(ChestGO, updateLensFlareIntensity, 0, .45f, .2f);
         // Orbs are spread across one second: with 4 orbs the interval is 0.25, and OrbFX runs at
         // 0.25, 0.5, 0.75 and 1.0 s, each adding one orb. TryObtainReward only calls this with
         // money above zero.
         float interval = 1.0f / OrbsInChest;
         //Explosion FX
         explosionScore.Play();

         OrbRewardWidget.Instance.DisplayOrbReward(OrbsInChest);
         for (int i = 0; i < OrbsInChest; i++)
         {
             Invoke("OrbFX", interval * (i + 1));
         }
        FXManager.Instance.ShowOrbBonus(OrbsInChest);
        // At 1.5 s, after every orb grant has fired, StopFX fades the flare, stops the burst and
        // saves the collection.
        Invoke("StopFX", 1.5f);
    }
    /// <summary>
    /// Used for an already collected reward: the lid snaps open with no animation and the flare
    /// stays off.
    /// </summary>
    public void OpenChestInstantly()
    {
        ChestTopLidGO.transform.localEulerAngles = new Vector3(-90, 0, 0);
        ChestLensFlare.brightness = 0f;
    }

    void updateLensFlareIntensity(float value)
    {
        ChestLensFlare.brightness = value;
    }

    void StopFX()
    {
        LeanTween.value(ChestGO, updateLensFlareIntensity, .45f, 0, .25f);
        explosionScore.Stop();
        UserCollection.Instance.Save();
    }
}
