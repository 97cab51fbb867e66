/*
 * Keyboard and button helpers for testing. Escape opens the tutorial-end screen. P saves a
 * numbered screenshot. Public methods reload the current scene or play a rewarded video when one
 * is available.
 */
using UnityEngine;
using UI.Screen;

public class DEBUG_KeyboardShortcuts : MonoBehaviour
{
    public string screenshotName = "default";
    public int superSizeScreenshot;
    public int clearSections;

    private int currentScreenshot = 0;

    bool pressed = false;

    // Use this for initialization
    void Start()
    {

	}

    // Update is called once per frame
    void Update()
    {

        
        if (Input.GetKeyDown(KeyCode.Escape) && !pressed)
        {
            UIGameplayController.Instance.ShowScreen(ScreenType.TUTO_END);
            // Returning here means a P press in the same frame does not take a screenshot.
            return;
        }



        if (Input.GetKeyDown(KeyCode.P))
        {
            TakeScreenshot();
        }

    }

    /// <summary>
    /// Screenshots are numbered per session, for example "Screenshot_default_0.png" and then "_1".
    /// superSizeScreenshot is the resolution multiplier passed to CaptureScreenshot.
    /// </summary>
    public void TakeScreenshot()
    {
        Application.CaptureScreenshot("Screenshot_" + screenshotName + "_" + currentScreenshot + ".png", superSizeScreenshot);
        currentScreenshot++;
        Debug.Log("Screenshot captured");
    }

    protected void loadlevel()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void TryVidCoin()
    {
        if (VidCoin.VideoIsAvailableForPlacement(GameConstants.VidCoinPlacementCodeBonus))
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }
        else
        {
            Debug.LogError("VIDCOIN NO VIDEO AVAILABLE");
        }
    }
}
