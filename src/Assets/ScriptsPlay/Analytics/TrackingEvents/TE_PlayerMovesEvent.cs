using UnityEngine;

public class TE_PlayerMovesEvent : TrackingEvent {
	/*Title: Player moves_IN
	 params: Vector3 direction
	         CaseType case_type (the case that the player is moving TO, except if in overlook)
	 Description: Player moves in a direction
	 */

	string directionKey = "direction";
	string destinationCaseTypeKey = "case_type";

	public TE_PlayerMovesEvent() : base(EventType.MOVE) {

	}

	public TE_PlayerMovesEvent(Vector3 direction, CaseType caseType) : base(EventType.MOVE) {
		Init(direction, caseType);
	}

	/// <summary>
	/// The Vector3 is boxed into the payload, so the getter returns a copy.
	/// </summary>
	public void Init(Vector3 direction, CaseType caseType) {
		SetData(directionKey, direction);
		SetData(destinationCaseTypeKey, caseType);
	}

	public Vector3 GetMovementDirection() {
		return (Vector3)GetData(directionKey);
	}

	/// <summary>
	/// Stored under "case_type". The payload key differs from the field name.
	/// </summary>
	public CaseType GetDestinationCaseType() {
		return (CaseType)GetData(destinationCaseTypeKey);
	}
}
