/*
 * Navigates between full-screen UI panels by sliding them horizontally with LeanTween, keeping a
 * stack of earlier screens so back navigation can return to them. Screens are indexed by the
 * integer value of PanelName, so m_Screens must follow that order, and m_Overlays[0] is a money
 * widget that follows each screen's ShowMoneyWidget and OffsetMoneyWidget flags. ShowScreen
 * animates, ShowScreenInstantly snaps, and both run ScreenSpecialActions first so the target panel
 * refreshes before it becomes visible. Start measures the canvas width, which sets the slide
 * distances used here and by TutoManager, then picks the first screen.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class UIGameplayController : MonoBehaviour
{

    public static UIGameplayController Instance;

    public GameObject m_BeforeGamePanel;
    public GameObject m_InGamePanel;
    public GameObject m_GameOverPanel;

    public List<AudioClip> TransitionSoundFX = new List<AudioClip>();
    
    public LeanTweenType m_PanelEaseOnShow;
    public float AnimationDuration = 1.0f;
    /// <summary>
    /// Overwritten in Start with the canvas's measured width; 800 only applies before that.
    /// </summary>
    public static float UICanvasWidth = 800.0f;
        
    public List<Panel> m_Screens = new List<Panel>();
    public List<Overlay> m_Overlays = new List<Overlay>();
    /// <summary>
    /// Indices of screens left behind, most recent on top; a push happens only when an earlier
    /// screen existed.
    /// </summary>
    public Stack<int> LastDisplayedScreens = new Stack<int>();
    public static class UIState { public const int InGameSettings = (int)PanelName.InGameSettings; }

    /// <summary>
    /// Time.time of the last accepted back navigation; -1 lets the first call through.
    /// </summary>
    private float lastPreviousTime = -1;

    /// <summary>
    /// -1 means no screen has been shown yet.
    /// </summary>
    public int CurrentlyDisplayedScreen = -1;
    private int disabledScreenIndex = -1;

    /// <summary>
    /// Mobile controls work only on the in-game, before-game and tutorial-end screens; every other
    /// value, including -1, blocks them.
    /// </summary>
    public bool BlockMobileControls
    {
        get
        {
            if(CurrentlyDisplayedScreen == (int)PanelName.InGame || CurrentlyDisplayedScreen == (int)PanelName.BeforeGame || CurrentlyDisplayedScreen == (int)PanelName.TutorialEndScreen)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Static so it carries over to the next scene's controller: set when the LoadScene panel is
    /// shown, read and cleared in Start.
    /// </summary>
    private static bool TransitionFromLoading = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Must run before HideAllScreenInstantly, which parks screens one canvas width to the
        // left.
        UICanvasWidth = GetComponent<RectTransform>().rect.width;
        HideAllScreenInstantly();
        
        if(TransitionFromLoading)
        {
            // Showing LoadScene runs ScreenSpecialActions, which sets the flag again, so it is
            // cleared only afterwards.
            ShowScreenInstantly((int)PanelName.LoadScene);
            TransitionFromLoading = false;
        }

        if(GameConstants.InTutorial)
        {
            ShowScreen((int)PanelName.TutorialEndScreen);
        }
        else if (UserIntel.Instance != null && !UserIntel.Instance.AskedRateToday && !UserIntel.Instance.AlreadyRated && UserIntel.Instance.SessionCount >= 3 && PlayerPrefs.GetInt("EndlessRunCount", 0) > 5)
        {
            // Rate prompt case: not asked today, never rated, at least 3 sessions and more than 5
            // endless runs. BeforeGame is snapped in underneath so Rate slides over it and
            // BeforeGame goes on the back stack.
            ShowScreenInstantly((int)PanelName.BeforeGame);
            ShowScreen((int)PanelName.Rate);
        }
        else
        {
            ShowScreen((int)PanelName.BeforeGame);
        }
    }

    public void ShowPreviousScreen()
    {
        ShowPreviousScreen(1, null);
    }

    public void ShowPreviousScreen(int n)
    {
        ShowPreviousScreen(n, null);
    }

    public void ShowPreviousScreen(System.Action callback)
    {
        ShowPreviousScreen(1, callback);
    }

    /// <summary>
    /// Pops nbPrevious entries and slides back to the last one popped. Example: with B on top of A,
    /// nbPrevious 1 returns to B and 2 returns to A. A call within AnimationDuration seconds of the
    /// last accepted one, a nonpositive count or a stack shorter than nbPrevious does nothing, and
    /// callback is then never called.
    /// </summary>
    public void ShowPreviousScreen(int nbPrevious, System.Action callback)
    {
        if (Time.time < lastPreviousTime + AnimationDuration)
            return;

        if(nbPrevious <= 0)
        {
            return;
        }

        if (LastDisplayedScreens.Count >= nbPrevious)
        {
            int returnScreen = 0;
            for (int i = 0; i < nbPrevious; ++i)
            {
                returnScreen = LastDisplayedScreens.Pop();
            }
            
            lastPreviousTime = Time.time;
            // Slides in the opposite direction and does not push the screen being left, so the
            // stack shrinks as the user goes back.
            ShowScreen(returnScreen, false, false, callback);
        }
    }

    public void ShowScreenInstantly(int n)
    {
        ShowScreenInstantly(n, true);
    }

    /// <summary>
    /// Snaps screen n into place and parks every other screen one canvas width left, deactivated;
    /// an n outside m_Screens leaves all screens hidden. m_Overlays needs at least one entry.
    /// </summary>
    public void ShowScreenInstantly(int n, bool addToScreenStack)
    {
        if(GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogScreen(((PanelName)n).ToString());
        }

        ScreenSpecialActions(n);

        for(int i = 0; i < m_Screens.Count; ++i)
        {
            if(i == n)
            {
                m_Screens[i].gameObject.SetActive(true);            
                m_Screens[i].transform.localPosition = Vector2.zero;

                if(m_Screens[i].ShowMoneyWidget)
                {
                    if(m_Screens[i].OffsetMoneyWidget)
                    {
                        // With OffsetMoneyWidget the widget sits 105 units right of the origin
                        // here.
                        m_Overlays[0].gameObject.SetActive(true);            
                        m_Overlays[0].transform.localPosition = new Vector2(105, 0);
                    }
                    else
                    {
                        m_Overlays[0].gameObject.SetActive(true);            
                        m_Overlays[0].transform.localPosition = Vector2.zero;
                    }
                }
                else
                {
                    m_Overlays[0].transform.localPosition = new Vector2(-UICanvasWidth, 0);
                    m_Overlays[0].gameObject.SetActive(false);          
                    
                }
            }
            else
            {
                m_Screens[i].transform.localPosition = new Vector2(-UICanvasWidth, 0);
                m_Screens[i].gameObject.SetActive(false);
            }            
        }

        // The stack only grows when a screen was already shown, so the very first screen is never
        // pushed.
        if (addToScreenStack && CurrentlyDisplayedScreen != -1)
        {
            LastDisplayedScreens.Push(CurrentlyDisplayedScreen);
        }
        CurrentlyDisplayedScreen = n;
    }

    public void HideAllScreenInstantly()
    {
        for (int i = 0; i < m_Screens.Count; ++i)
        {
            m_Screens[i].transform.localPosition = new Vector2(-UICanvasWidth, 0);
            m_Screens[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_Overlays.Count; ++i)
        {
            m_Overlays[i].transform.localPosition = new Vector2(-UICanvasWidth, 0);
            m_Overlays[i].gameObject.SetActive(false);
        }
    }

    public void ShowScreen(int n)
    {
        ShowScreen(n, true, true, null);
    }

    public void ShowScreen(int n, System.Action callback)
    {
        ShowScreen(n, true, true, callback);
    }

    /// <summary>
    /// fromLeftToRight true slides the old screen out to the right and brings the new one in from
    /// the left; false mirrors both. Asking for the screen already shown returns before any sound,
    /// analytics or movement.
    /// </summary>
    public void ShowScreen(int n, bool fromLeftToRight, bool addToScreenStack, System.Action callback)
    {        
        float offsetX = 1;        

        if (!fromLeftToRight)
            offsetX = -1;

        if (n == CurrentlyDisplayedScreen)
            return;
        
        if(GoogleAnalyticsV3.instance != null)
            GoogleAnalyticsV3.instance.LogScreen(((PanelName)n).ToString());

        // A screen's own swipe sound replaces the random transition clip.
        if(m_Screens[n].OverrideSwipeInSound != null)
            SoundManager.Instance.Play(m_Screens[n].OverrideSwipeInSound);
        else        
            SoundManager.Instance.Play(TransitionSoundFX[Random.Range(0, TransitionSoundFX.Count)]);       

        ScreenSpecialActions(n);

        // Disable the current screen
        if (CurrentlyDisplayedScreen >= 0 && CurrentlyDisplayedScreen < m_Screens.Count)
        {
            // Captured in a local so the completion callback deactivates this screen even if
            // CurrentlyDisplayedScreen changes before the tween ends.
            int hiddenScreen = disabledScreenIndex = CurrentlyDisplayedScreen;
            LeanTween.moveLocal(m_Screens[CurrentlyDisplayedScreen].gameObject, new Vector2(UICanvasWidth * offsetX, 0), AnimationDuration).setEase(m_PanelEaseOnShow).setOnComplete((w) =>
            {
                m_Screens[hiddenScreen].gameObject.SetActive(false);
            });
        }

        string eventName = "Show Screen";

        var parameters = new Dictionary<string, object>();
        // Read before CurrentlyDisplayedScreen is updated at the end, so it still names the screen
        // being left.
        parameters.Add("Previous Screen", ((PanelName)CurrentlyDisplayedScreen).ToString());
        parameters.Add("Screen Shown", ((PanelName)n).ToString());
        Analytics.CustomEvent(eventName, parameters);

        // Show new screen
        LeanTween.cancel(m_Screens[n].gameObject);
        // The cancel just before stops an unfinished slide-out of this screen, whose completion
        // would otherwise deactivate it mid-show.
        m_Screens[n].gameObject.SetActive(true);
        m_Screens[n].transform.localPosition = new Vector2(-UICanvasWidth * offsetX, 0);
        // callback runs only after the slide-in finishes, not when this method returns.
        LeanTween.moveLocal(m_Screens[n].gameObject, Vector2.zero, AnimationDuration).setEase(m_PanelEaseOnShow).setOnComplete((w) =>
        {
            if (callback != null)
                callback();
        });

        // Overlays
        if (m_Screens[n].ShowMoneyWidget)
        {
            m_Overlays[0].gameObject.SetActive(true);
                        
            // If the screen being left also showed the widget, it moves on from where it is;
            // otherwise it is first parked off the entry side so it slides in with the screen.
            if(CurrentlyDisplayedScreen < 0 || CurrentlyDisplayedScreen >= m_Screens.Count || !m_Screens[CurrentlyDisplayedScreen].ShowMoneyWidget)
                m_Overlays[0].transform.localPosition = new Vector2(-UICanvasWidth * offsetX, 0);
                                    
            if (m_Screens[n].OffsetMoneyWidget)
            {
                // OffsetMoneyWidget moves the widget 85 units above the origin in the animated
                // path.
                LeanTween.moveLocal(m_Overlays[0].gameObject, new Vector2(0, 85), AnimationDuration).setEase(m_PanelEaseOnShow);                
            }
            else
            {                
                LeanTween.moveLocal(m_Overlays[0].gameObject, Vector2.zero, AnimationDuration).setEase(m_PanelEaseOnShow);
            }
        }
        else
        {
            // Slides the widget out with the old screen and deactivates it once the slide ends.
            LeanTween.moveLocal(m_Overlays[0].gameObject, new Vector2(UICanvasWidth * offsetX, 0), AnimationDuration).setEase(m_PanelEaseOnShow).setOnComplete((w) =>
            {
                m_Overlays[0].gameObject.SetActive(false);
            });
        }

        if (addToScreenStack && CurrentlyDisplayedScreen != -1)
        {
            LastDisplayedScreens.Push(CurrentlyDisplayedScreen);
        }

        CurrentlyDisplayedScreen = n;
    }

    /// <summary>
    /// Lets a panel refresh its contents before it is shown; it runs ahead of any movement in both
    /// ShowScreen and ShowScreenInstantly. Panels not listed get no call.
    /// </summary>
    public void ScreenSpecialActions(int n)
    {
        switch ((PanelName)n)
        {
        case PanelName.InGame:
                PanelInGame.Instance.DisableMask();
                break;
            
            case PanelName.MissionSelectGeneric:

                PanelMissionPackSelect.Instance.DisplayPackInformations();
                break;
            
            case PanelName.CharacterSelectAndShop:

                PanelCharacterSelect.Instance.ShowCharacterSelection();
                break;

            case PanelName.LotteryScreen:

                PanelLottery.Instance.HideReward();
            
                break;
            
            case PanelName.PauseMenu:

                PanelPauseMenu.Instance.UpdateChallengeDisplayers();

                break;

            case PanelName.SpecialOfferPowerUp:

                Button_SpecialOfferPowerUp.Instance.UpdateOffer();

                break;

            case PanelName.LoadScene:

				// Tells the next controller's Start to open on the loading screen.
				TransitionFromLoading = true;
				
                break;

            case PanelName.SpecialOfferTeleport:

                Button_SpecialOfferTeleport.Instance.UpdateOffer();

                break;
        }
    }
}
