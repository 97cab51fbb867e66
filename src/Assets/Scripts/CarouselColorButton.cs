/*
 * One swatch in a color picker. Config stores the color, index, lock state and callback, then
 * ConfigUI paints the image and adds a click listener. Unlocked swatches pass their index to the
 * callback. Locked ones show the same color, but a click only logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;
using System;




public class CarouselColorButton : MonoBehaviour {
    public Button button;
    public Image image;

    public int index;
    public Color color;
    public bool unlocked;

    public Action<int> ClickColorAction;

	// Use this for initialization
	public void Awake () {
	}

    public void Config (Color color, int index, bool unlocked, Action<int> ClickColorAction) {
        this.color = color;
        this.index = index;
        this.unlocked = unlocked;
        this.ClickColorAction = ClickColorAction;
        ConfigUI ();

    }

    public void ConfigUI () {
        if (unlocked) {
            button.onClick.AddListener (delegate {
                ClickColorAction (index);
            });
            image.color = color;
        } else {
            button.onClick.AddListener (delegate {
                Debug.LogWarning ("LOCKED COLOR");
            });
            image.color = color;
        }
    }
	
}
