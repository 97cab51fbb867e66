/*
 * Debug retry that cancels all tweens, shows the loading screen and passes a reload of the current
 * scene as its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DEBUG_ButtonRetry:MonoBehaviour{
	public void Action(){
		LeanTween.cancelAll (false);
		UIGameplayController.Instance.ShowScreen (GameScreen.LOADING, loadlevel);
	}

	protected void loadlevel(){
		Application.LoadLevel (Application.loadedLevelName);
	}


}
