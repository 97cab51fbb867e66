using UnityEngine;

public class Button_ShowPreviousScreen : MonoBehaviour
{
    public int CurrentScreenToBackFrom;

    /// <summary>
    /// shows the previous UI if the current UI is the one set in CurrentScreenToBackFrom
    /// </summary>
    public void Action()
    {
        // Acts only while the configured screen is shown; presses on any other screen do nothing.
        if (UIGameplayController.Instance.CurrentlyDisplayedScreen == CurrentScreenToBackFrom)
        {
            UIGameplayController.Instance.ShowPreviousScreen();
        }
    }
}
