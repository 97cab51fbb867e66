/*
 * Detection case for water cells: any non-water cell blocks sight on top of the base rules.
 * Detection reads PlayerControl.CachedGridCase and has no water-hiding or dashing check, so a
 * player hidden in water is still caught here.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DetectionFieldCaseWater : DetectionFieldCase {
	public override void TryDetectPlayer() {


		// Reads the static cached player cell instead of PlayerControl.Instance.CurrentGridCase.
		Vector3 CachedPlayerCase = PlayerControl.CachedGridCase ;//caching for optimization as this method
		if (DEBUG_ShowLog) {
			Debug.Log (this.name + " Player has moved. Trying to detect on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ + " and player is " + PlayerControl.Instance.CurrentGridCase.ToString() +" and case active : "+ m_CaseActive);
		}

		if ((int)CachedPlayerCase.x == OPTIM_CurrentGridCaseX && (int)CachedPlayerCase.z == OPTIM_CurrentGridCaseZ && m_CaseActive) {
			if (PlayerControl.Instance.BushState != MovableState.HIDDEN || (PlayerControl.Instance.BushState == MovableState.HIDDEN && PlayerControl.Instance.IsMoving())) {
				if (PlayerControl.Instance.CamouflageState != MovableState.HIDDEN) {
					Debug.LogError (this.name + " PLAYER DETECTED on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ);

					PlayerControl.Instance.Detected ();
				}
			}


		}

	}

	public override bool CaseBlocksFOV(CaseType t, float height) {
		// Example: a grass cell blocks outright, and a water cell 6 units from the parent height
		// blocks through the base rule.
		if (t != CaseType.WATER || base.CaseBlocksFOV(t, height)) {
			return true;
		}
		return false;
	}

}
