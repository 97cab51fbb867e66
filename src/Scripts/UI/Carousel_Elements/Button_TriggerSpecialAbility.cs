/*
 * Forwards a UI button press to the player's special ability.
 */
using UnityEngine;

public class Button_TriggerSpecialAbility : MonoBehaviour 
{
	public void Action()
	{
		PlayerControl.Instance.TriggerSpecialAbility();
	}
}
