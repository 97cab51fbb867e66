/*
 * Stands in for the player during the clone power-up. It claims PlayerControl.Instance in Awake
 * and runs MobileControls each frame. On each move it fires OnCloneMovement, then forwards its new
 * grid case to the hidden original through SpoofMovementEvent.
 */
using UnityEngine;

public class PlayerClone : PlayerControl
{
	public GameObject m_Log;
	public PlayerControl SpoofPlayerControlEvents;

	public static event PlayerMovedEvent OnCloneMovement;

	void Awake()
	{
		CacheCurrentGridCase ();

		// PU_Clone.DestroyClone later puts the original player back into this slot.
		PlayerControl.Instance = this;
		m_SelfGameObject = gameObject;

		m_Body.SetActive (true);
		if (TubaGO != null) {
			TubaGO.SetActive (false);
		}

	}

	void Start () 
	{		
		transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase) , transform.position.z ) ;

		SetupAdvancedEvents();
		StartIdle ();
		UpdateMovementSpeedFromLongRunBonus ();
	}

	void Update()
	{
		MobileControls ();
	}

	public override void SendMovementEvent ()
	{
		if (OnCloneMovement != null) {
			OnCloneMovement ();
		}

		CacheCurrentGridCase ();
		CachedGridCase = CurrentGridCase;

		SpoofPlayerControlEvents.SpoofMovementEvent (CurrentGridCase);
	}

	public override void Detected ()
	{
		// Passing false ends the clone without moving the original onto it.
		PU_Clone.DestroyClone (false);
	}
}
