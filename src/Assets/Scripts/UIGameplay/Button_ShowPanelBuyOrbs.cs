/*
 * Opens the orb purchase panel through UIGameplayController when pressed.
 */
using UnityEngine;

public class Button_ShowPanelBuyOrbs : MonoBehaviour {
    public void Action(){
        UIGameplayController.Instance.ShowScreen((int)PanelName.BuyOrbs);
    }
}
