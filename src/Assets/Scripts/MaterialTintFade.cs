/*
 * Cycles a material's color through FadeColors without end: each tween from the current color to
 * the next entry calls FadeToNextColor again when it completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialTintFade:MonoBehaviour{
    public List<Color> FadeColors = new List<Color>();
    public Material MaterialToModify;
    int currentColor;
    public float FadeDuration = 0.5f;

	// Use this for initialization
	void Start () {
        FadeToNextColor();
	}

    public void FadeToNextColor () {
        Color from = MaterialToModify.color;
        Color target = FadeColors[currentColor];
        currentColor++;
        // Wraps after the last entry, so with 3 colors the index runs 0, 1, 2, 0; an empty list
        // throws at the indexer above.
        if (currentColor > FadeColors.Count-1) {
            currentColor = 0;
        }
        LeanTween.value(this.gameObject,updateMaterial, from,target,FadeDuration).setOnComplete(FadeToNextColor);
    }

    public void updateMaterial (Color c) {
        MaterialToModify.color = c;
    }
}
