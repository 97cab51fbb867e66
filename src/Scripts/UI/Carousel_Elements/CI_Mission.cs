/*
 * Carousel entry for one mission. SetMissionAndDisplayissionInformations stores the mission index
 * and shows its number, best time and medals from the saved MissionResult. StartMissionNow then
 * writes the stored index to GameConstants.MissionToLaunch and loads the mission scene through the
 * load screen. It must therefore be called after the setup method.
 */
using UnityEngine;
using UnityEngine.UI;

public class CI_Mission : CarouselElement 
{
	public Text MissionNumber;
	public Text MissionTimer;


	public GameObject CompletedMedal;
	public GameObject PerfectTimeMedal;
	public GameObject NoKillMedal;

	public string MissionIdToDisplay;

	private int index;

    public void SetMissionAndDisplayissionInformations(int missionIndex, string missionId, float perfectTime)
    {
        index = missionIndex;
		// The index is zero-based, so it is shown one-based: index 0 appears as "1".
		MissionNumber.text = (missionIndex + 1).ToString();
		CompletedMedal.SetActive(false);
		PerfectTimeMedal.SetActive(false);
		NoKillMedal.SetActive(false);
		
		// Getting if the mission has a completion result
		MissionResult _MissionResult = UserCollection.Instance.GetMissionResult(missionId);
		
		if(_MissionResult == null)
		{
			// A missing result is replaced by a fresh MissionResult so the checks below need no
			// null handling.
			_MissionResult = new MissionResult(missionId);
		}

		// A time of 1 or less counts as no valid completion.
		if(_MissionResult.CompletionTime <= 1) // FAILED ATTEMPT OR Result Empty
		{
			MissionTimer.text = "--:--";
		}
		else // COMPLETED YYEEEAAAAHHHHH
		{
			MissionTimer.text = Toolbox.GetStringFromTime(_MissionResult.CompletionTime);
		}

		if(_MissionResult.Completed)
			CompletedMedal.SetActive(true);

		// The perfect medal needs a real time within the limit. With perfectTime 30, a time of 25
		// earns it, while a stored time of 0 does not.
		if(_MissionResult.CompletionTime <= perfectTime && _MissionResult.CompletionTime > 1)
			PerfectTimeMedal.SetActive(true);

		if(_MissionResult.CompletedNoKill)
			NoKillMedal.SetActive(true);
    }

    public void StartMissionNow()
    {
        // Uses the index saved by the setup call, not MissionIdToDisplay.
        GameConstants.MissionToLaunch = index;
        UIGameplayController.Instance.ShowScreen((int)PanelName.LoadScene, loadlevel);
    }
    
    protected void loadlevel()
    {
        Application.LoadLevel("Gameplay_Mission");
    }
}
