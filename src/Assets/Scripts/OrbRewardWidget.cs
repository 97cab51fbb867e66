/*
 * Floating label that shows a plus-prefixed orb amount and fades white text from opaque to
 * transparent over three seconds, then hides itself. Awake registers the static Instance and
 * starts the label hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbRewardWidget : MonoBehaviour {

    Text m_Text;

    public static OrbRewardWidget Instance;

    private float defLocalY;


    int ltid = -1;

    // Use this for initialization
    void Awake () {
        m_Text = this.GetComponent<Text>();
        Instance = this;
        defLocalY = transform.localPosition.y;
        m_Text.enabled = false;
	}
	
    public void DisplayOrbReward (int amount) {
        m_Text.text = "+" + amount.ToString();
        m_Text.enabled = true;
        m_Text.color = Color.white;
        // Cancels a running fade so that back-to-back rewards restart the full fade instead of two
        // tweens setting the color.
        if (ltid != -1) {
            LeanTween.cancel(ltid);
        }
        ltid = LeanTween.value(this.gameObject, updateColor, 1f, 0f, 3f).setOnComplete(delegate (System.Object w){
            m_Text.enabled = false;
        }).id;
    }

    void updateColor (float a) {
        m_Text.color = new Color(1, 1, 1, a);
    }
}
