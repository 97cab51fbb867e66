/*
 * Drives a sealed-parchment reward animation used with the lottery panel. ShowNewParchment scales
 * it in and sets how many taps it needs, and each TryBreak tap shakes it harder. The tap that
 * brings the count to zero opens it, and once the top roll finishes moving, PanelLottery gives and
 * confirms the reward. CloseParchmentInstantly snaps every part back to its closed layout, and
 * HideParchment also scales the whole object to zero. Instance points at the last copy to run
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParchmentAnimation : MonoBehaviour
{
    public static ParchmentAnimation Instance;

    public GameObject TopParchment;
    public GameObject Sheet;
    public GameObject BottomParchment;
    public AudioClip OpenSound;
    public AudioClip RewardSound;
    public AudioClip ShowParchmentSound;
    public List<AudioClip> ShakeSounds = new List<AudioClip>();
    public ParticleSystem SealExplosion;
    public GameObject SealGO;

    public float AnimationDuration = 1;
    public int HitsToBreak = 10;

    public ParticleSystem PreciousParticles;
    public GameObject TapTuto;

    public GameObject FXGO;

    public float ShakeDuration = 0.05f;

    public float intensity = 10f;
    float startIntensity;

    Vector3 defaultPos;

    GameObject m_SelfGameObject;

    // Use this for initialization
    void Awake()
    {
        m_SelfGameObject = gameObject;
        Instance = this;
        // Remembered so each new parchment restarts shaking at the configured intensity.
        startIntensity = intensity;
    }

    // Use this for initialization
    void Start()
    {
        // Captured before closing so every shake returns to this resting position.
        defaultPos = gameObject.transform.localPosition;
        CloseParchmentInstantly();
    }

    public void TryBreak()
    {
        HitsToBreak--;

        // Only exactly zero opens the parchment. Further taps drive the count negative and do
        // nothing, so the reward is given once per parchment.
        if (HitsToBreak == 0)
        {
            OpenParchment();
        }
        else if (HitsToBreak > 0)
        {
            Shake();
        }
    }

    int tweenshake;


    public void Shake()
    {
        // With int bounds, Random.Range excludes the upper bound, so any non-empty ShakeSounds
        // list yields a valid index.
        SoundManager.Instance.Play(ShakeSounds[Random.Range(0, ShakeSounds.Count)]);

        // The offset is applied only in x and y, within plus or minus intensity.
        Vector3 randomVec = new Vector3(Random.Range(-intensity, intensity), Random.Range(-intensity, intensity), 0);

        tweenshake = LeanTween.moveLocal(gameObject, defaultPos + randomVec, ShakeDuration)
            .setLoopPingPong(3).setOnComplete((x) =>
        {
            LeanTween.moveLocal(gameObject, defaultPos, ShakeDuration);
        }).id;

        // Each hit widens the shake: starting at 10, the fourth shake uses 11.5.
        intensity += 0.5f;
    }

    public void OpenParchment()
    {
        FXManager.Instance.HeavyScreenShake();

        // The reward is granted only when the top roll reaches its open position, after
        // AnimationDuration.
        LeanTween.moveLocalY(TopParchment, 400, AnimationDuration).setOnComplete((w) =>
        {
            SoundManager.Instance.Play(RewardSound);
            PanelLottery.Instance.GetReward();
            PanelLottery.Instance.RewardHasBeenGiven();

        });

        LeanTween.moveLocalY(BottomParchment, -50, AnimationDuration);
        LeanTween.moveLocalY(Sheet, 0, AnimationDuration);
        LeanTween.scaleY(Sheet, 145, AnimationDuration);

        FXGO.SetActive(true);
        LeanTween.scale(FXGO, Vector3.one, AnimationDuration);
        LeanTween.scale(SealGO, Vector3.zero, 0.1f);

        SealExplosion.Play();
        SoundManager.Instance.Play(OpenSound);

        PreciousParticles.Stop();

        TapTuto.SetActive(false);
    }

    public void CloseParchmentInstantly()
    {
        // Keeps each part's x and z and resets only y and scale to the closed layout.
        var ls = TopParchment.transform.localPosition;
        TopParchment.transform.localPosition = new Vector3(ls.x, 204, ls.z);

        ls = Sheet.transform.localPosition;
        Sheet.transform.localPosition = new Vector3(ls.x, 202, ls.z);
        Sheet.transform.localScale = new Vector3(45, 25, 2.2f);

        ls = BottomParchment.transform.localPosition;
        BottomParchment.transform.localPosition = new Vector3(ls.x, 170, ls.z);

        FXGO.transform.localScale = Vector3.zero;
        FXGO.SetActive(false);
        SealGO.transform.localScale = new Vector3(15, 15, 15);

        PreciousParticles.Stop();

        TapTuto.SetActive(false);
    }

    public void HideParchment()
    {
        CloseParchmentInstantly();

        // A scale of zero hides the parchment while leaving the object active, and
        // ShowNewParchment scales it back to one.
        m_SelfGameObject.transform.localScale = Vector3.zero;
    }


    public void ShowNewParchment(int hits)
    {
        HitsToBreak = hits;
        // Resets the shake growth left over from the previous parchment.
        intensity = startIntensity;

        SoundManager.Instance.Play(ShowParchmentSound);

        LeanTween.scale(m_SelfGameObject, Vector3.one, 0.5f).setOnComplete((w) =>
         {
             LeanTween.scale(m_SelfGameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f).setLoopOnce();
         });

        PreciousParticles.Play();
        TapTuto.SetActive(true);
    }
}
