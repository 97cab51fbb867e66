/*
 * Maps a list of colors onto a fixed pool of CarouselColorButton objects. SetColors stores the id
 * prefix, colors and callback, then PopulateUI shows one button per color, asks UserCollection
 * whether prefix plus index is unlocked, and hides the leftover buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class CarouselColorPalette : MonoBehaviour {
    [Header("Link all available buttons")]
    public List<CarouselColorButton> colorButtons;

    string uniqueIdPrefix;


    [Header("Auto Generated list")]
    List<Color> activeColors;
    public Action<int> clickColorAction;


    void Awake () {
        activeColors = new List<Color> ();
    }

    void Start () {
    }

    void Update () {
    }

    public void SetColors (string uniqueIdPrefix, List<Color> availableColors, Action<int> clickColorAction) {
        this.uniqueIdPrefix = uniqueIdPrefix;

        activeColors = availableColors;
        this.clickColorAction = clickColorAction;

        PopulateUI ();
    }

    public void PopulateUI () {
        int l = activeColors.Count;
        // Colors beyond the button pool are dropped with a warning; for example, 7 colors and 5
        // buttons configure buttons 0 to 4 with colors 0 to 4.
        if (colorButtons.Count < activeColors.Count) {
            Debug.LogWarning ("Not enough butons for colors (" + colorButtons.Count + "/" + l + ")");
            l = colorButtons.Count;
        }

        for (int i = 0; i < l; i++) {
            bool unlocked = UserCollection.Instance.IsItemUnlocked (uniqueIdPrefix + i);
            colorButtons [i].gameObject.SetActive (true);
            colorButtons [i].Config (activeColors [i], i, unlocked, clickColorAction);
        }
        // Starts at the first unused index, so buttons left over from a longer earlier palette are
        // hidden.
        for (int i = l; i < colorButtons.Count; i++) {
            colorButtons [i].gameObject.SetActive (false);
        }
    }
}
