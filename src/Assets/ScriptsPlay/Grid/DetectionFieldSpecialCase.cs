/*
 * Case that never detects but guards another: when its own cell blocks sight, it sets
 * m_AffectedCase.Blindsided so that case hides while its children keep trying. When the cell is
 * clear, it shows itself and clears the flag. It never recurses into m_DetectionChildren.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DetectionFieldSpecialCase : DetectionFieldCase {
	public DetectionFieldCase m_AffectedCase;

	public override void TryShowSelfAndChildren(float movableHeight) {	//called externally by the root
		m_CurrentParentHeight = movableHeight;
		m_CurrentCaseHeight = MapManager.Instance.GetCaseHeight (OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);

		CaseType t = cached_MapManager.GetCaseType (OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);
		if (CaseBlocksFOV (t, m_CurrentCaseHeight)) {
			// The affected case reads this flag the next time its TryShowSelfAndChildren runs.
			m_AffectedCase.Blindsided = true;
			if (DEBUG_ShowLog) {
				Debug.Log (this.name + " is being disabled 5");
			}
			m_CaseActive = false;
			return;
		}
		if (DEBUG_ShowLog) {
			Debug.Log ("height of current case : " + m_CurrentCaseHeight);
		}
		transform.position = new Vector3 (transform.position.x, m_CurrentCaseHeight + DetectionFieldCase.GroundOffset, transform.position.z);
		m_SelfGameObject.SetActive (true);
		m_CaseActive = true;
		m_AffectedCase.Blindsided = false;



	}
	public override bool CaseBlocksFOV(CaseType t, float height) {
		if (DEBUG_ShowLog) {
			Debug.Log (this.name + " grid case : " + CurrentGridCase.ToString () + " has height:  " + height +" and case active : "+ m_CaseActive);
		}
		// Unlike the base rule, water hiding spots also block here.
		if (t == CaseType.OBSTACLE || t == CaseType.HIDING_SPOT || t == CaseType.WATER_HIDING_SPOT || Mathf.Abs(m_CurrentParentHeight - height) > MaxHeightDifferenceWithMovable) {
			return true;
		}
		return false;
	}

	public override void TryDetectPlayer() { // special case never detects anything
	}

}
