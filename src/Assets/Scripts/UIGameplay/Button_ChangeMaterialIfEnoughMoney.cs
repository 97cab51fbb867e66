/*
 * At Start, if current money strictly exceeds GameConstants.ParchmentPrice, tints the Image white
 * and gives it ImageMaterial; otherwise the Image is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_ChangeMaterialIfEnoughMoney : MonoBehaviour {

	public Material ImageMaterial;
	private Image m_Image;
	private Color DefaultColor;
	
	// Use this for initialization
	void Start () {
		if (UserCollection.Instance.CurrentMoney > GameConstants.ParchmentPrice){
			GetComponent<Image>().color = Color.white;
			GetComponent<Image>().material = ImageMaterial;
		}
	}
}
