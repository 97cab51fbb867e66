/*
 * Starts endless mode. If the seamless gameplay scene is already loaded, it just returns to the
 * previous screen; otherwise it shows the load screen, whose callback loads that scene.
 */
using UnityEngine;

public class Button_StartEndless : MonoBehaviour 
{
	public void Action()
	{
		if(Application.loadedLevelName.Equals("Gameplay_Seamless"))
		{
			UIGameplayController.Instance.ShowPreviousScreen();
		}
		else
		{
			UIGameplayController.Instance.ShowScreen((int)PanelName.LoadScene, loadlevel);
		}
	}
	
	protected void loadlevel()
	{
		Application.LoadLevel("Gameplay_Seamless");
	}
}
