/*
 * Acts as a trigger volume that, when the Player-tagged collider enters, switches the tutorial
 * hint and feedback message shown by TutoManager. A static currentZone shared by every zone keeps
 * re-entry of the same tutorial index from restarting it.
 */
using UnityEngine;

public class TutoZone : MonoBehaviour
{
    public string FeedbackText;
    public int tutoIndex;
    public int tutoMessageIndex = -1;
    public bool smallBanner;

    static private int currentZone = -1;

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // Example: entering zones with indices 1, 1, 2 triggers only the first and the third.
            // Index -1 sets currentZone to -1, so -1 zones fire every time.
            if(currentZone == -1 || currentZone != tutoIndex)
            {
                currentZone = tutoIndex;

                TutoManager.Instance.HideFeedbackText();
                if (tutoIndex != -1)
                    TutoManager.Instance.DisplayTuto(tutoIndex);
                else
                    TutoManager.Instance.HideTuto();

                // Duration 0 keeps the message up until the next zone hides it.
                if (tutoMessageIndex != -1)
                    TutoManager.Instance.PlayFeedbackText(GetLocalizedTutoMessage(tutoMessageIndex), null, 0, smallBanner);
            }
        }
    }

    /// <summary>
    /// Returns the localized message for 1 to 6 and an empty string for anything else.
    /// </summary>
    public static string GetLocalizedTutoMessage(int index)
    {
        switch (index)
        {
            case 1:
                return LanguageManager.LocalizedText_TutoMessage1;                
            case 2:
                return LanguageManager.LocalizedText_TutoMessage2;
            case 3:
                return LanguageManager.LocalizedText_TutoMessage3;
            case 4:
                return LanguageManager.LocalizedText_TutoMessage4;
            case 5:
                return LanguageManager.LocalizedText_TutoMessage5;
            case 6:
                return LanguageManager.LocalizedText_TutoMessage6;
            default:
                return string.Empty;
        }
    }
}
