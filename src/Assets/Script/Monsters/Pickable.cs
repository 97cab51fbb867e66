/*
 * A grid-snapped collectible. Touching the player disables its box collider and applies the
 * effect, which plays a pickup sound, bounces and pulses the object, then awards score and money,
 * flies it to the money widget and destroys it. The pickup event fires at once, before the tweens
 * end.
 */
using UnityEngine;

public class Pickable : Snappable
{
    public int MoneyAddedOnPickup;
    public int ScoreAddedOnPickup = 100;
    public ParticleSystem explosionScore;

    public AudioClip PickUpSound;
    public AudioClip ScoringSound;

	protected BoxCollider coll;



    void Start()
    {
		coll = GetComponent<BoxCollider>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
			// Disabling the collider prevents repeated triggers while the animation runs.
			coll.enabled = false;
            ApplyPickableEffect();
        }
    }


    public virtual void ApplyPickableEffect()
    {
        SoundManager.Instance.Play(PickUpSound);
        // Stops any tweens already running on this object before the pickup tweens start.
        LeanTween.cancel(gameObject);

        LeanTween.moveLocalY(gameObject, 15, 0.2f).setOnComplete((ce) => { });
        // The 1.5 scale pulse ping-pongs twice, and rewards apply only after it ends.
        LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setLoopPingPong(2).setOnComplete((x) =>
        {
            // explosionScore must be assigned whenever the score is positive.
            if (ScoreAddedOnPickup > 0)
			{
				GameManager.Instance.AddScore (ScoreAddedOnPickup);
                explosionScore.Play();
                SoundManager.Instance.Play(ScoringSound);
                FXManager.Instance.HeavyScreenShake();
            }

            if (MoneyAddedOnPickup > 0)
			{
				GameManager.Instance.AddMoney(MoneyAddedOnPickup,true);
			}

            LeanTween.move(gameObject, MoneyWidget.Instance.WorldPosition, 0.5f);
            LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete((w) =>
            {
                // The object is destroyed only after the 0.5 s shrink completes.
                Destroy(gameObject);
            });
        });

        EventManager.Instance.FireEvent(EventType.PICKUP_ITEM);

    }



    private void UNetVersion()
    {

    }

    public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
