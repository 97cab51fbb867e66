/*
 * Shows an ad whose Continue callback closes the current screen and resumes the game.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button_WatchAdForRetry : MonoBehaviour {

	public void Action()
	{
		SEC_AdManager.Instance.ShowAdForAction(Continue);
	}
	
	public void Continue()
	{
		UIGameplayController.Instance.ShowPreviousScreen();
		GameManager.Instance.Continue();
	}
}
