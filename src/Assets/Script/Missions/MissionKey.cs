	/*
	 * A pickable key that ends the mission when the player touches it. It reports success to the
	 * game manager, plays the pickup tween, awards score and money like other pickables, then
	 * fires the mission-success event.
	 */
	using UnityEngine;

public class MissionKey : Pickable {

    void Start()
    {
        coll = GetComponent<BoxCollider>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Disabling the collider first stops a second trigger from reporting success twice.
            coll.enabled = false;
            ApplyPickableEffect();
        }
    }


    public override void ApplyPickableEffect()
    {
        // Success is reported immediately, before any of the tweens finish.
        GameManager.Instance.MissionSuccess();

        SoundManager.Instance.Play(PickUpSound);
        LeanTween.cancel(gameObject);

        LeanTween.moveLocalY(gameObject, 15, 0.2f).setOnComplete((ce) => { });
        LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setLoopPingPong(2).setOnComplete((x) =>
        {
            if (ScoreAddedOnPickup > 0)
			{
				GameManager.Instance.AddScore (ScoreAddedOnPickup);
                explosionScore.Play();
                SoundManager.Instance.Play(ScoringSound);
                FXManager.Instance.HeavyScreenShake();
            }

            if (MoneyAddedOnPickup > 0)
			{
				GameManager.Instance.AddMoney(MoneyAddedOnPickup, true);
			}

            // Unlike Pickable, the object shrinks to zero but is not destroyed afterwards.
            LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete((w) =>
            {

            });
        });

        EventManager.Instance.FireEvent(EventType.MISSION_SUCESS);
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
