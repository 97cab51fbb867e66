/*
 * Shows or hides the money reward panel's own GameObject, which Awake caches, and writes the
 * amount won into its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMoneyReward : MonoBehaviour {
	private GameObject myGameObject;
	
	public Text amountText;
	
	// Use this for initialization
	void Awake () {
		myGameObject = gameObject;
	}
	
	public void Show(){
		myGameObject.SetActive(true);
	}
	
	public void Hide(){
		myGameObject.SetActive(false);
	}
	
	public void SetMoneyAmount(int amount){
		amountText.text = amount.ToString();
	}
}
