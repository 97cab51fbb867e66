/*
 * Pauses the game through GameManager when the button is pressed.
 */
using UnityEngine;

public class Button_PauseInGame : MonoBehaviour {
    public void Action(){
        GameManager.Instance.Pause();
    }
}
