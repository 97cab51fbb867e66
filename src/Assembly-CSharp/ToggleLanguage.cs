/*
 * Cycles the game language, then refreshes the flag icon, the pause menu's challenge texts and, if
 * assigned, the Google sign-in button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToggleLanguage : MonoBehaviour
{
    public Image FlagImage;
    public Button_SignInOutGoogle buttonGoogle;

    public List<Sprite> Flags = new List<Sprite>();

    void Start()
    {
        DisplayCurrentLanguage();
    }

    public void Action()
    {
        LanguageManager.Instance.SwitchLanguage();
        DisplayCurrentLanguage();
        PanelPauseMenu.Instance.UpdateChallengeDisplayersInformation();
        if(buttonGoogle != null)
        {
            buttonGoogle.UpdateDisplay();
        }
    }

    public void DisplayCurrentLanguage()
    {
        // Flags must be ordered by language index, since CurrentLanguage indexes the list
        // directly.
        FlagImage.sprite = Flags[LanguageManager.CurrentLanguage];
    }
}
