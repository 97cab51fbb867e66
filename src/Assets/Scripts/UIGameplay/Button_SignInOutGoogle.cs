/*
 * Toggles Google Play Games sign-in. Action signs out when authenticated and otherwise starts
 * authentication through SocialManager, saving 0 or 1 in the GooglePlayGames_Connection
 * preference. The label and background colour follow the authentication state.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class Button_SignInOutGoogle : MonoBehaviour {

    public Text SignInOutText;
    public Image BackgroundImage;

    public Color signedIn;
    public Color signedOut;

	// Use this for initialization
	void Start () {
        UpdateDisplay();
	}
    public void Action(){
        if (PlayGamesPlatform.Instance.IsAuthenticated()){
            PlayGamesPlatform.Instance.SignOut();
            PlayerPrefs.SetInt("GooglePlayGames_Connection", 0);
        } else {
            SocialManager.Instance.Authenticate();
            PlayerPrefs.SetInt("GooglePlayGames_Connection", 1);
        }
        UpdateDisplay();
        // The immediate refresh can still show the old state if sign-in completes later, so the
        // display is checked again after three seconds.
        Invoke("UpdateDisplay", 3f);
    }

    public void UpdateDisplay(){
        if (PlayGamesPlatform.Instance.IsAuthenticated()){
            SignInOutText.text = LanguageManager.LocalizedText_Deconnexion;
            BackgroundImage.color = signedIn;
        } else {
            SignInOutText.text = LanguageManager.LocalizedText_Connexion;
            BackgroundImage.color = signedOut;
        }
    }
}
