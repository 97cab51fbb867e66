/*
 * Shows the costume won in the lottery and lets the player equip it. ShowCostume finds the
 * carousel entry whose linked costume matches the given id and shows its UI costume in place of
 * the one shown before. It then picks a material by parsing a colour scheme number out of the
 * scheme id. EquipUnlockedCostume swaps the player's active costume for that entry's costume and
 * records its unique id in PlayerPrefs. It also logs analytics and then navigates back. Show and
 * Hide toggle the panel's own GameObject, which Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelCostumeReward : MonoBehaviour {
	private GameObject myGameObject;
	
	public GameObject rewardingShareButton;
	public int rewardingShareMoney;

	public Button_ShareScreenshot shareScript;

	public Text costumeNameText;
	
	public List<CarouselCharacterCostume> costumes;
	
	public GameObject currentDisplayedCostumeGO;
	private CarouselCharacterCostume currentDisplayedCostume;
	
	private CharacterColor currentDisplayedCharacterColor;
	
	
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
	
	public void SetCostumeName(string name){
		costumeNameText.text = name;
	}
	
	/*
	 * costumeUID correspond to the uid of a costume and not of a costume color
	 * colorSchemeID is the full uid of the costume color (uniqueId + "_colorScheme_0" or _1 or _2, etc)
	 */ 
	public void ShowCostume(string costumeUID, string colorSchemeId){
		// Takes the first match. If nothing matches, currentDisplayedCostume keeps its previous
		// value, which is null on the first call.
		foreach(CarouselCharacterCostume ccc in costumes){
			if(ccc.linkedCostume.ItemRealId == costumeUID){
				currentDisplayedCostume = ccc;
				break;
			}
		}
		
		// Hides the UI costume shown before so that only the new one is visible.
		if(currentDisplayedCostumeGO != null)
			currentDisplayedCostumeGO.SetActive(false);
		currentDisplayedCostume.gameObject.SetActive(true);
		
		currentDisplayedCostumeGO = currentDisplayedCostume.uiCostume.gameObject;
		currentDisplayedCostumeGO.SetActive(true);
		
		DisplayButtonRewardingShare();
		
		int colorScheme;
		// Strips the costume's colour scheme prefix and parses what remains. An id whose remainder
		// is "2" selects m_AvailableColorSchemes[2], which must exist. A remainder that is not a
		// number falls back to the costume's main material.
		if(int.TryParse(colorSchemeId.Replace(currentDisplayedCostume.linkedCostume.GetColorSchemePrefix(), string.Empty), out colorScheme))
			currentDisplayedCostume.uiCostume.m_MainMaterial = currentDisplayedCostume.linkedCostume.m_AvailableColorSchemes[colorScheme];
		else
			currentDisplayedCostume.uiCostume.m_MainMaterial = currentDisplayedCostume.linkedCostume.m_MainMaterial;
		// Re-applies the chosen material to the UI costume's renderers.
		currentDisplayedCostume.uiCostume.GetRenderersAndApplyMainMaterial();
		
	}
	
	public void EquipUnlockedCostume(){
		// Smoke is spawned half a cell height above the player's position.
		FXManager.Instance.PlaySmoleParticles(PlayerControl.Instance.transform.position  + new Vector3(0, GridElement.CaseScale.y/2, 0));
		
		PlayerControl.Instance.m_Costume.gameObject.SetActive(false);
		PlayerControl.Instance.m_Costume = currentDisplayedCostume.linkedCostume;
		PlayerControl.Instance.m_Costume.gameObject.SetActive(true);
		// The unique id is stored for the last costume used, while analytics log the real id.
		PlayerPrefs.SetString("lastCostumeUsedId", currentDisplayedCostume.linkedCostume.ItemUniqueId);
       
        if(GoogleAnalyticsV3.instance != null)
            GoogleAnalyticsV3.instance.LogEvent ("Costume", "Equip Costume", currentDisplayedCostume.linkedCostume.ItemRealId, 1);

        UnityEngine.Analytics.Analytics.CustomEvent("Equip Costume", new Dictionary<string, object>(){
            {"CostumeID", currentDisplayedCostume.linkedCostume.ItemRealId},
            {"CurrentMoney", UserCollection.Instance.CurrentMoney}
        });
		
		// If the settings screen is in the screen history, this goes back two screens; otherwise
		// it goes back one.
		if(UIGameplayController.Instance.LastDisplayedScreens.Contains(UIGameplayController.UIState.InGameSettings))
		{
			UIGameplayController.Instance.ShowPreviousScreen(2);
		}
		else
		{
			UIGameplayController.Instance.ShowPreviousScreen();
		}
	}
	
	public void DisplayButtonRewardingShare(){
	}
	public void HideButtonRewardingShare(){
	}
	
	public void GetRewardingShareMoney(){
		UserCollection.Instance.AddMoney(rewardingShareMoney);
		HideButtonRewardingShare();
		Debug.LogError("TODO");
	}
}
