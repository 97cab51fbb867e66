/*
 * One tile of an enemy's detection field, arranged as a tree of cases under a DetectionField root.
 * SetRoot records each case's offset from the root in grid units. UpdateRealGridCase turns those
 * offsets into absolute grid cells for the root's orientation. TryShowSelfAndChildren then walks
 * the tree, hiding cases that are blocked by obstacles or height and placing the rest on the
 * ground. Shown cases check the player's cell on every player movement and when they appear, and
 * call Detected if the player stands there unhidden. SetRoot and UpdateRealGridCase must run
 * before the show pass, which reads the cells they compute.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;
using System.Linq;

public class DetectionFieldCase : GridElement {
	/// <summary>
	/// World-unit height gap beyond which a case counts as blocked or undetectable.
	/// </summary>
	public static float MaxHeightDifferenceWithMovable = 4.5f;
	public bool DoesNotDetectOrDisplay = false;
	public bool DEBUG_ShowLog = false;
	/// <summary>
	/// Added to the ground height when a shown case is placed.
	/// </summary>
	public static float GroundOffset = 0.05f;

	protected GameObject m_SelfGameObject;
	protected MapManager m_MapManager;
	protected bool m_CaseActive = false;
	protected float m_CurrentParentHeight;
	protected float m_CurrentCaseHeight;
	public Vector2 m_RootCaseOffset;
	/// <summary>
	/// Integer copies of m_RootCaseOffset.
	/// </summary>
	public int OPTIM_RootOffsetX; //optim
	public int OPTIM_RootOffsetZ; //optim

	/// <summary>
	/// Absolute grid cell of this case, written by UpdateRealGridCase and read by map lookups and
	/// detection.
	/// </summary>
	public int OPTIM_CurrentGridCaseX;
	public int OPTIM_CurrentGridCaseY;
	public int OPTIM_CurrentGridCaseZ;

	/// <summary>
	/// Set by a DetectionFieldSpecialCase whose own cell blocks sight, which makes this case hide
	/// while still trying its children.
	/// </summary>
	public bool Blindsided = false;
	public List<DetectionFieldCase> m_DetectionChildren = new List<DetectionFieldCase> ();

	protected DetectionField RootDetectionField; //will be set once by the root

	protected MapManager cached_MapManager {
		get {
			if (m_MapManager == null) {
				m_MapManager = MapManager.Instance;
			}
			return m_MapManager;
		}
	}

	/// <summary>
	/// Random.Range with int arguments excludes its maximum, so rot is 0 to 3, and 3 keeps the
	/// prefab's rotation.
	/// </summary>
	void Awake() {
		m_SelfGameObject = gameObject;

		//I'm sure theres a better way to do this...
		int rot = UnityEngine.Random.Range (0, 4);

		if (rot == 0) { //deco RIGHT
			transform.localEulerAngles = new Vector3 (0, -90, 0);
		} else if (rot == 1) { //deco left
			transform.localEulerAngles = new Vector3 (0, 90, 0);
		} else if (rot == 2) { //deco DOWN
			transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
	}

	void Start() {
		// The subscription is made once here, and only DisableSelfAndHideChildren removes it; the
		// hide methods leave it in place.
		PlayerControl.OnPlayerMovement += TryDetectPlayer;
	}

	public void SetRoot(DetectionField field) {

		RootDetectionField = field;
		// Example: localPosition (18, 0, -9) times 1/9 gives offset (2, -1).
		Vector2 offset = new Vector2 (Mathf.RoundToInt (transform.localPosition.x * CaseScaleInv.x), Mathf.RoundToInt (transform.localPosition.z * CaseScaleInv.z));
		m_RootCaseOffset = offset;
		OPTIM_RootOffsetX = (Mathf.RoundToInt (transform.localPosition.x * CaseScaleInv.x));
		OPTIM_RootOffsetZ = (Mathf.RoundToInt (transform.localPosition.z * CaseScaleInv.z));


		foreach (var child in m_DetectionChildren) {
			child.SetRoot (field);
		}
	}

	/// <summary>
	/// Rotates the root-relative offset into the field's facing. Example with root cell (10, 0, 5)
	/// and offset X = 2, Z = 1: front gives (12, 0, 6), right (11, 0, 3), left (9, 0, 7), back (8,
	/// 0, 4). Children get the same root cell because their offsets are relative to the root, not
	/// to their parent.
	/// </summary>
	public void UpdateRealGridCase(int x, int y, int z) {

		Vector2 dir = RootDetectionField.CurrentOrientation;

		if (dir.x != 0) {  // orientation perpendiculaire
			if (dir.x > 0) { //field looking right
				
				OPTIM_CurrentGridCaseX = x + OPTIM_RootOffsetZ;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z - OPTIM_RootOffsetX;

			} else { //field looking left
				OPTIM_CurrentGridCaseX = x - OPTIM_RootOffsetZ;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z + OPTIM_RootOffsetX;
			}
		} else {

			if (dir.y > 0) { //looking front

				OPTIM_CurrentGridCaseX = x + OPTIM_RootOffsetX;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z + OPTIM_RootOffsetZ;

			} else { //looking back

				OPTIM_CurrentGridCaseX = x - OPTIM_RootOffsetX;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z - OPTIM_RootOffsetZ;
			}
		}
		foreach (DetectionFieldCase child in m_DetectionChildren) {
			child.UpdateRealGridCase (x, y, z);
		}
	}

	/// <summary>
	/// Unlike the hide methods, this also unsubscribes from player movement, for the whole subtree.
	/// </summary>
	public virtual void DisableSelfAndHideChildren() { //called by the fov or detectionengine (orphan version) on newly uncovered cases

		PlayerControl.OnPlayerMovement -= TryDetectPlayer;
		m_SelfGameObject.SetActive (false);
		if (DEBUG_ShowLog) {
			Debug.Log (this.name + " is being disabled 3");
		}
		m_CaseActive = false;

		foreach (var child in m_DetectionChildren) {
			child.DisableSelfAndHideChildren ();
		}
	}

	/// <summary>
	/// Hides the whole subtree, while the movement subscriptions stay.
	/// </summary>
	public virtual void HideSelfAndHideChildren() {	//called by itself or from a root
		m_SelfGameObject.SetActive (false);
		if (DEBUG_ShowLog) {
			Debug.Log (this.name + " is being disabled 2");
		}
		m_CaseActive = false;

		foreach (var child in m_DetectionChildren) {
			child.HideSelfAndHideChildren ();
		}
	}


	/// <summary>
	/// Only this case is hidden, and each child still decides for itself.
	/// </summary>
	public virtual void HideSelfAndTryChildren(float movableHeight) {	//called by itself (is showing version is not compatible)
		if (DEBUG_ShowLog) {
			Debug.LogError (this.name + " is being disabled 1");
		}
		m_CaseActive = false;
		m_SelfGameObject.SetActive (false); //can't directly activate self because the case we have disabled might be blocking our showing process

		foreach (var child in m_DetectionChildren) {
			child.TryShowSelfAndChildren (movableHeight);
		}
	}

	/// <summary>
	/// movableHeight is the reference for the height checks. The block test runs before the
	/// undetectable and Blindsided test, so a blocked case hides its whole subtree.
	/// </summary>
	public virtual void TryShowSelfAndChildren(float movableHeight) {	//called externally by the root, or even self if the parent hid self too early ...
		if (DEBUG_ShowLog) {
			Debug.LogError ("Trying");
		}
		m_CurrentParentHeight = movableHeight;
		m_CurrentCaseHeight = MapManager.Instance.GetCaseHeight (OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);

		CaseType t = cached_MapManager.GetCaseType (OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);
		if (CaseBlocksFOV (t, m_CurrentCaseHeight)) {
			HideSelfAndHideChildren ();
			if (DEBUG_ShowLog) {
				Debug.Log (this.name + " is being disabled 4");
			}
			m_CaseActive = false;
			return;
		} else if (CaseIsIndetectable(t, m_CurrentCaseHeight) || Blindsided) {
			HideSelfAndTryChildren (movableHeight);
			return;
		}

		transform.position = new Vector3 (transform.position.x, m_CurrentCaseHeight + GroundOffset, transform.position.z);
		m_SelfGameObject.SetActive (true);
		m_CaseActive = true;
		// Checks at once, so a player already standing on a newly shown case is caught without
		// waiting for a move.
		TryDetectPlayer();


		foreach (var child in m_DetectionChildren) {
			child.TryShowSelfAndChildren (movableHeight);
		}
	}

	/// <summary>
	/// Bush hiding protects the player only while standing still; water and camouflage hiding
	/// always protect.
	/// </summary>
	public virtual void TryDetectPlayer() {

		Vector3 CachedPlayerCase = PlayerControl.Instance.CurrentGridCase ;//caching for optimization as this method
		if (DEBUG_ShowLog) {
			Debug.Log (this.name + " Trying to detect on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ + " and player is " + PlayerControl.Instance.CurrentGridCase.ToString() + " with CACHED :" + CachedPlayerCase +" and case active : "+ m_CaseActive);
		}

		// Only x and z are compared, so the player's grid y is ignored.
		if ((int)CachedPlayerCase.x == OPTIM_CurrentGridCaseX && (int)CachedPlayerCase.z == OPTIM_CurrentGridCaseZ &&  m_CaseActive 

			&& PlayerControl.Instance.WaterState != MovableState.HIDDEN) {
			if (PlayerControl.Instance.BushState != MovableState.HIDDEN || (PlayerControl.Instance.BushState == MovableState.HIDDEN && PlayerControl.Instance.IsMoving())) {
				if (PlayerControl.Instance.CamouflageState != MovableState.HIDDEN) {
					DoubleCheckDetection ();
				}
			}

				
		}

	}

	/// <summary>
	/// Repeats the checks against the case's rounded transform position rather than its computed
	/// cell, and also lets a dashing player through.
	/// </summary>
	public void DoubleCheckDetection () {
		Vector3 CachedPlayerCase = PlayerControl.Instance.CurrentGridCase ;//caching for optimization as this method
		if (DEBUG_ShowLog) {
			Debug.Log (this.name + " Trying to detect on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ + " and player is " + PlayerControl.Instance.CurrentGridCase.ToString() + " with CACHED :" + CachedPlayerCase +" and case active : "+ m_CaseActive);
		}

		if ((int)CachedPlayerCase.x == (int)CurrentGridCase.x) {
		if ((int)CachedPlayerCase.z == (int)CurrentGridCase.z &&  m_CaseActive 

			&& PlayerControl.Instance.WaterState != MovableState.HIDDEN) {
			if (PlayerControl.Instance.BushState != MovableState.HIDDEN || (PlayerControl.Instance.BushState == MovableState.HIDDEN && PlayerControl.Instance.IsMoving())) {
				if (PlayerControl.Instance.CamouflageState != MovableState.HIDDEN && !PlayerControl.Instance.IsDashing()) {
					PlayerControl.Instance.Detected ();
				}
			}
		}
		}
	}

	public virtual bool CaseBlocksFOV(CaseType t, float height) {
		// Uses the absolute gap, so cases far above or below both block; e.g. parent 0 and case 5
		// gives 5 > 4.5.
		if (t == CaseType.OBSTACLE || t == CaseType.HIDING_SPOT || Mathf.Abs(m_CurrentParentHeight - height) > MaxHeightDifferenceWithMovable) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Water hiding spots hide this case, but unlike CaseBlocksFOV its children still get a chance.
	/// </summary>
	public virtual bool CaseIsIndetectable(CaseType t, float height) { // hides this case but keeps trying its children
		if (t == CaseType.WATER_HIDING_SPOT || m_CurrentParentHeight - height > MaxHeightDifferenceWithMovable) {
			return true;
		}
		return false;
	}
}
