/*
 * Sends the player to the mission after GameConstants.MissionToLaunch. When that index is above
 * zero and within AllMissionsPack.MissionPaths, it becomes the mission to launch, and the
 * Gameplay_Mission scene loads after the LoadScene screen. Otherwise the mission select panel is
 * filled with the whole pack and shown.
 */
using UnityEngine;

public class Button_NextMission : MonoBehaviour {

    int NextMissionIndex;
    
	// Use this for initialization
	void Start () {
        
	}
    public void Action(){
        UpdateDisplay();
        if (NextMissionIndex > 0 && NextMissionIndex < MapManager.Instance.AllMissionsPack.MissionPaths.Count){
            GameConstants.MissionToLaunch = NextMissionIndex;
            UIGameplayController.Instance.ShowScreen((int)PanelName.LoadScene, loadlevel);
        } else {
            PanelMissionSelect.Instance.PackToDisplay = MapManager.Instance.AllMissionsPack;
            PanelMissionSelect.Instance.DisplayPackInformationsAndMissions();
            UIGameplayController.Instance.ShowScreen((int)PanelName.MissionSelect);
        }
    }
    
    protected void loadlevel(){
        Application.LoadLevel("Gameplay_Mission");
    }
    
    public void UpdateDisplay(){
		Debug.LogError("NOT WORKING BACAUSE NEXT MISSION HAS EMPTY LIST");
        NextMissionIndex = GameConstants.MissionToLaunch + 1;
        
    }
}
