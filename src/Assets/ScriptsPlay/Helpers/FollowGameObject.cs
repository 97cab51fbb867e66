/*
 * Camera follow that keeps the offset from a MovableObject measured when following starts. The
 * camera tweens to each destination the movable announces through OnMovableAboutToMove. Only
 * flagged axes change, and X is clamped to FollowXBoundaries. Following starts on the player in
 * Start.
 */
using UnityEngine;

public class FollowGameObject : MonoBehaviour {
	public static FollowGameObject Instance;

	public bool FollowX;
	public bool FollowY;
	public bool FollowZ;
	public LeanTweenType FollowEase;
	public float CameraFollowDuration = .25f;
	public float CameraFollowFrequency = .25f;
	public float FollowDurationMultiplier = 2f;
	public float FollowRunningCatchupMultiplier = 1.5f;
    /// <summary>
    /// x is the minimum and y the maximum world X of the followed point, clamped before the offset
    /// is subtracted.
    /// </summary>
    public Vector2 FollowXBoundaries = Vector2.one;

	private Vector3 Offset;
	private Transform m_SelfTransform;
	private int selfTweenId = -1;
	private Vector3 newPos;	//cache for optimization

	public MovableObject CurrentlyFollowedMovable;

	void Awake() {
		Instance = this;
		m_SelfTransform = transform;
    }

	void Start() {
		StartFollowingMovable (PlayerControl.Instance);
	}

	/// <summary>
	/// Example: destination x 50, bounds (0, 40) and offset x 5 give newPos.x = 35.
	/// </summary>
	public void SetTarget(Vector3 realWorldDestination, float duration) {


		newPos = m_SelfTransform.position;

		if (FollowX) {
            newPos.x = Mathf.Clamp(realWorldDestination.x, FollowXBoundaries.x, FollowXBoundaries.y) - Offset.x;
        }
		if (FollowY) {
			newPos.y = realWorldDestination.y - Offset.y;
		}
		if (FollowZ) {
			newPos.z = realWorldDestination.z - Offset.z;
		}

		if (LeanTween.isTweening(selfTweenId)) {	// player is asking this camera to follow while a tween is currently currently playing, its because hE'S RUNNING!!!

			LeanTween.cancel (selfTweenId);
			// Example with duration 0.2: the catch-up tween lasts 0.2 × 2 × 1.5 = 0.6 s, against
			// 0.4 s for a normal move.
			selfTweenId = LeanTween.move (m_SelfTransform.gameObject, newPos, duration * FollowDurationMultiplier * FollowRunningCatchupMultiplier).setEase (FollowEase).id;
		} else {	// its just a normal duration, or triggerd here, its new
			selfTweenId = LeanTween.move (m_SelfTransform.gameObject, newPos, duration * FollowDurationMultiplier).setEase (FollowEase).id;


		}



	}

	public void SetTargetInstantly(Vector3 realWorldDestination) {
		newPos = m_SelfTransform.position;

		if (FollowX) {
            newPos.x = Mathf.Clamp(realWorldDestination.x, FollowXBoundaries.x, FollowXBoundaries.y) - Offset.x;
        }

		if (FollowY) {
			newPos.y = realWorldDestination.y - Offset.y;
		}
		if (FollowZ) {
			newPos.z = realWorldDestination.z - Offset.z;
		}

		transform.position = newPos;

	}

	/// <summary>
	/// Unsubscribes the previous movable, so only one movable drives the camera.
	/// </summary>
	public void StartFollowingMovable(MovableObject m) {

		if (CurrentlyFollowedMovable != null) {
			CurrentlyFollowedMovable.OnMovableAboutToMove -= SetTarget;
		}

        Vector3 followedPos = m.transform.position;
        // Clamped before the offset is taken, because SetTarget clamps too; otherwise the camera
        // would jump when the first move arrives.
        followedPos.x = Mathf.Clamp(followedPos.x, FollowXBoundaries.x, FollowXBoundaries.y);

		Offset = followedPos - transform.position;
        m.OnMovableAboutToMove += SetTarget;
		CurrentlyFollowedMovable = m;

	}
}
