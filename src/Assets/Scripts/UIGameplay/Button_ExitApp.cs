/*
 * Quits the application when the button's Action is invoked.
 */
using UnityEngine;

public class Button_ExitApp : MonoBehaviour {
    public void Action(){
        Application.Quit();
    }
}
