/*
 * Highlights the button with ImageMaterial and a white tint while the stored LastSeenCharacterSet
 * (-1 if never set) is below GameConstants.CurrentCharacterSet. Pressing it records the current
 * set as seen, restores the original look and opens the character select screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_CharacterMenu : MonoBehaviour {
	public Material ImageMaterial;
	private Image m_Image;
	private Color DefaultColor;
	
	void Awake(){
		
		m_Image = GetComponent<Image>();
	}
	// Use this for initialization
	void Start () {
		DefaultColor = m_Image.color;
		if (PlayerPrefs.GetInt("LastSeenCharacterSet", -1) < GameConstants.CurrentCharacterSet){
			m_Image.color = Color.white;
			m_Image.material = ImageMaterial;
		}
	}

	public void Action(){
        
		PlayerPrefs.SetInt("LastSeenCharacterSet", GameConstants.CurrentCharacterSet);
		
		m_Image.material = null;
		m_Image.color = DefaultColor;
		UIGameplayController.Instance.ShowScreen((int)PanelName.CharacterSelectAndShop);
	}
}
