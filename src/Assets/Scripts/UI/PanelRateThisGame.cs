/*
 * Rating prompt. A star vote marks the game as rated, then sends low scores to a feedback mail and
 * high scores to the store page. Every choice returns to the previous screen, but only when the
 * rating screen is the one showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRateThisGame : Panel
{
    protected string mailto = "feedback@studio.example";
    protected string subject = "Rogue Ninja Feedback";
    protected string body = "Hello team,\n";
    protected string googleAppId = "id=com.example.RogueNinja";
    protected string appleAppId = string.Empty;

    public int rateThreshold = 4;

    public void Vote(int nbStar)
    {
        UserIntel.Instance.PlayerRatedGame();

        // With the default threshold of 4, one to three stars open the mail and four or more open
        // the store.
        if (nbStar < rateThreshold)
        {
            OpenMail();
        }
        else
        {
            OpenStoreRating();
        }
    }

    protected void OpenStoreRating()
    {
        Application.OpenURL("market://details?" + googleAppId);
        if (UIGameplayController.Instance.CurrentlyDisplayedScreen == UIScreen.Mission_Rate)
            UIGameplayController.Instance.ShowPreviousScreen();
    }

    protected void OpenMail()
    {
        // Subject and body are URI-escaped so their spaces and newline survive in the mailto link.
        Application.OpenURL("mailto:" + mailto + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(body));
        if (UIGameplayController.Instance.CurrentlyDisplayedScreen == UIScreen.Mission_Rate)
            UIGameplayController.Instance.ShowPreviousScreen();
    }

    public void NeverAskAgain()
    {
        UserIntel.Instance.PlayerRatedGame();

        if (UIGameplayController.Instance.CurrentlyDisplayedScreen == UIScreen.Mission_Rate)
            UIGameplayController.Instance.ShowPreviousScreen();
    }

    public void AskMeLater()
    {
        // Unlike NeverAskAgain, this does not mark the game as rated; it only records that the
        // player was asked today.
        UserIntel.Instance.AskedRateToday = true;

        if (UIGameplayController.Instance.CurrentlyDisplayedScreen == UIScreen.Mission_Rate)
            UIGameplayController.Instance.ShowPreviousScreen();
    }
}
