/*
 * Base for objects on a 3D grid of 9-unit cells. It converts between world positions and cell
 * indices, reads a facing from the Y rotation, and measures cell distances on the XZ plane.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GridElement : NetworkBehaviour {
	public static Vector3 CaseScale = new Vector3 (9, 9, 9);
	public static Vector3 CaseScaleInv = new Vector3 (1 / 9f, 1 / 9f, 1 / 9f ); //inv multiplication is a bit faster than division
	protected Vector3 currentPos;

	

	/// <summary>
	/// eulerAngles.y lies in [0, 360), so 100° gives LOOK_RIGHT and 350° gives LOOK_LEFT, not
	/// LOOK_UP.
	/// </summary>
	public MovementDirection GetCurrentOrientation() {
		float y = transform.eulerAngles.y;
		MovementDirection res = MovementDirection.LOOK_UP;

		if (y < 45) {
			res = MovementDirection.LOOK_UP;
		} else if (y < 135) {
			res = MovementDirection.LOOK_RIGHT;
		} else if (y < 225) {
			res = MovementDirection.LOOK_DOWN;
		} else {
			res = MovementDirection.LOOK_LEFT;
		}
		return res;
	}


	public static Vector3 GetRealWorldPositionFromGridCase(Vector3 gridCase) {
		// The casts truncate toward zero, so 2.7 becomes 2.
		return GetRealWorldPositionFromGridCase ((int)gridCase.x, (int)gridCase.y, (int)gridCase.z);
	}
	public static Vector3 GetRealWorldPositionFromGridCase(int x, int y, int z) {
		return (new Vector3 (x * (int)CaseScale.x, y * (int)CaseScale.y, z * (int)CaseScale.z));
	}

	/// <summary>
	/// Rounds to the nearest cell: world 13 gives 1.44, which is cell 1, and world 14 gives 1.56,
	/// which is cell 2.
	/// </summary>
	public static Vector3 GetGridCaseFromRealWorldPosition(Vector3 realWorldPosition) {
		return (new Vector3 (Mathf.RoundToInt (realWorldPosition.x * CaseScaleInv.x), Mathf.RoundToInt (realWorldPosition.y * CaseScaleInv.y), Mathf.RoundToInt (realWorldPosition.z * CaseScaleInv.z )));
	}

	public Vector3 CurrentGridCase {
		get {
			currentPos = transform.position;
			return (new Vector3 (Mathf.RoundToInt (currentPos.x * CaseScaleInv.x), Mathf.RoundToInt (currentPos.y * CaseScaleInv.y), Mathf.RoundToInt (currentPos.z * CaseScaleInv.z )));
		}
	}

	/// <summary>
	/// Truncates where CurrentGridCase rounds: world x 8 snaps to 0 while its cell is 1.
	/// </summary>
	public Vector3 SnappedRealWorldPosition {
		get { //for okay snapping (no round for optimization)
			currentPos = transform.position;
			Vector3 res = new Vector3 (
				(int)(currentPos.x * CaseScaleInv.x) * (int)CaseScale.x, 
				(int)(currentPos.y * CaseScaleInv.y) * (int)CaseScale.y, 
				(int)(currentPos.z * CaseScaleInv.z) * (int)CaseScale.z
			);
			return (res);
		}
	}

	/// <summary>
	/// Chebyshev distance that ignores y; e.g. cell (2, 0, 5) seen from (0, 0, 1) is max(2, 4) = 4.
	/// </summary>
	public int DistanceFromGridCase(int x, int y, int z) {
		return (this.DistanceFromGridCase (new Vector3 ((float)x, (float)y, (float)z)));
	}

	public int DistanceFromGridCase(Vector3 gridCase) {
		int dx = Mathf.Abs ((int)gridCase.x - (int)(CurrentGridCase.x));
		int dz = Mathf.Abs ((int)gridCase.z - (int)(CurrentGridCase.z));
		return (Mathf.Max (dx, dz));
	}

	public static int DistanceFromGridCase(Vector3 gridCase1, Vector3 gridCase2) {
		int dx = Mathf.Abs ((int)gridCase1.x - (int)(gridCase2.x));
		int dz = Mathf.Abs ((int)gridCase1.z - (int)(gridCase2.z));
		return (Mathf.Max (dx, dz));
	}

	/// <summary>
	/// Picks the larger axis, and ties go to X: dx = 3, dz = -3 gives (1, 0, 0). The same cell
	/// gives (-1, 0, 0), since dx = 0 is not positive.
	/// </summary>
	public Vector3 GetGeneralDirection(Vector3 gridCase) {
		int dx = (int)gridCase.x - (int)CurrentGridCase.x;
		int dz = (int)gridCase.z - (int)CurrentGridCase.z;

		if (Mathf.Abs (dx) >= Mathf.Abs (dz)) {
			if (dx > 0) {
				return new Vector3 (1, 0, 0);
			} else {
				return new Vector3 (-1, 0, 0);
			}
		} else {
			if (dz > 0) {
				return new Vector3 (0, 0, 1);
			} else {
				return new Vector3 (0, 0, -1);
			}
		}

	}


}
