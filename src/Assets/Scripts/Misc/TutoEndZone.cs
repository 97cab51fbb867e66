/*
 * Ends the tutorial when the player enters this trigger: it leaves tutorial mode, pays 500 money
 * on the first completion, records completion, logs analytics events and shows the load screen,
 * which is given loadlevel to open the Gameplay_Seamless scene.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class TutoEndZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")){
            GameConstants.InTutorial = false;
            // TutoDone defaults to -1 and is set to 1 below, so later completions pay nothing.
            if(PlayerPrefs.GetInt("TutoDone",-1) != 1){
                UserCollection.Instance.AddMoney(500);
                UserCollection.Instance.Save();
            }

            PlayerPrefs.SetInt("TutoDone",1);
            loadNextLevel();
            if (GoogleAnalyticsV3.instance != null) {
                GoogleAnalyticsV3.instance.LogEvent("Tuto", "Finished Tuto", string.Empty, 1);
            }
            Analytics.CustomEvent("Finished Tuto", new Dictionary<string, object> { });
        }
    }

    public void loadNextLevel() {
        UIGameplayController.Instance.ShowScreen((int)PanelName.LoadScene, loadlevel);
    }

    protected void loadlevel()
    {
        Application.LoadLevel("Gameplay_Seamless");
    }
}
