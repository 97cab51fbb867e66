/*
 * Saves the gamepad-buttons setting and shows or hides every listed widget to match when toggled.
 */
using UnityEngine;
using System.Collections.Generic;


public class ToggleGamepadMode : ToggleButton 
{
    public List<GameObject> widgets;
    protected override void Action(bool isOn)
    {
        UserConfig.SetGamepadButtons(isOn);

        foreach (GameObject go in widgets)
            go.SetActive(isOn);
    }

    protected override bool GetStartingValue()
    {
        return UserConfig.GamepadButtons;
    }


}
