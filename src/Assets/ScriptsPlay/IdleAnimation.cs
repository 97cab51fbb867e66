/*
 * Loops a squash on the object: after a random 0.1–2 s delay and then every 2–3 s, Y scale tweens
 * to 0.9 over 1 s and back to 1 over 1 s.
 */
using UnityEngine;

public class IdleAnimation : MonoBehaviour {

	int ltIdleAnim = -1;

	// Use this for initialization
	void Start () {
		StartIdle ();
	}

	public void StartIdle() {
		// Restarts the loop when called again, and also cancels any pending IdleDeath invocation.
		CancelInvoke ("IdleAnim");
		CancelInvoke ("IdleDeath");
		InvokeRepeating ("IdleAnim", Random.Range (0.1f, 2f), Random.Range (2f, 3f));
	}

	public void IdleAnim () {
		if (ltIdleAnim != -1) {
			LeanTween.cancel (ltIdleAnim);
		}
		// After completion, ltIdleAnim holds the return tween's id, so the next IdleAnim cancels
		// whichever half is running.
		ltIdleAnim = LeanTween.scaleY (gameObject, 0.9f, 1).setEase (LeanTweenType.easeInOutCubic).setOnComplete ((object w) => {
			ltIdleAnim = LeanTween.scaleY (gameObject, 1, 1).setEase (LeanTweenType.easeInOutCubic).id;

		}).id;
	}

}
