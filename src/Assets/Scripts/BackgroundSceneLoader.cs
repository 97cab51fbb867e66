/*
 * Entry scene that shows the localized loading text and at once loads a gameplay scene chosen by
 * the saved tutorial flag. Unless TutoDone is stored as 1, with a missing key read as -1, it sets
 * InTutorial, logs a tutorial start to both analytics services and loads the mission scene.
 * Otherwise it clears InTutorial and loads the seamless scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;





public class BackgroundSceneLoader:MonoBehaviour{

	public AsyncOperation m_SceneLoading;

	public Text m_ProgressDisplayer;
	public bool AllowSceneActivation;

	public Text LoadingText;

	void Start(){
		DisplayLocalizedLoadingText ();
		if (PlayerPrefs.GetInt ("TutoDone", -1) != 1) {
			GameConstants.InTutorial = true;

			//Tracking
			if (GoogleAnalyticsV3.instance != null)
			{
				GoogleAnalyticsV3.instance.LogEvent("Tuto", "Starting Tuto", string.Empty, 1);
			}
			Analytics.CustomEvent("Starting Tuto", new Dictionary<string, object>());

			SceneManager.LoadScene ("Gameplay_Mission", LoadSceneMode.Single);
		} else {
			GameConstants.InTutorial = false;
			SceneManager.LoadScene ("Gameplay_Seamless", LoadSceneMode.Single);
		}
	}

	public void DisplayLocalizedLoadingText () {
		LoadingText.text = LanguageManager.LocalizedText_Loading;
	}
}
