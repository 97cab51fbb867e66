/*
 * Renders a staged end-of-run picture with a dedicated camera and turns it into a readable
 * texture. TakeScreenshot hides every decor and text object. In mission mode it then shows the
 * jail decor with a failed-mission caption; otherwise it shows the decor matching the section type
 * and the score. It poses the player at PlayerPosition, renders ScreenshotCamera once, and
 * restores position, rotation and idle. GetTextureFromScreenshot copies the camera's target
 * texture, so it must run after TakeScreenshot to return that image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotManager : MonoBehaviour {

    public static ScreenshotManager Instance;

    public Camera ScreenshotCamera;

    public GameObject DayDecor;
    public GameObject NightDecor;
    public GameObject SnowDecor;
    public GameObject MysticDecor;
    public GameObject JailDecor;

    public Transform PlayerPosition;

    public Text ScoreText;
    public Text MissionText;

	// Use this for initialization
	void Awake () {
        Instance = this;
        // The camera is disabled so it draws only on explicit Render calls, not every frame.
        ScreenshotCamera.enabled = false;
    }

    public void TakeScreenshot(SectionType decor, int score)
    {
        ScoreText.gameObject.SetActive(false);
        MissionText.gameObject.SetActive(false);
        DayDecor.SetActive(false);
        NightDecor.SetActive(false);
        SnowDecor.SetActive(false);
        MysticDecor.SetActive(false);
        JailDecor.SetActive(false);

        if (MapManager.Instance.MISSION_MODE)
        {
            JailDecor.SetActive(true);
            MissionText.gameObject.SetActive(true);
            // The caption adds 1 to MissionToLaunch: a value of 2 shows "MISSION 3" with "FAILED"
            // on the next line.
            MissionText.text = "MISSION " + (GameConstants.MissionToLaunch + 1).ToString() + "\nFAILED";
        }
        else
        {
            switch (decor)
            {
                case SectionType.EASY:
                    DayDecor.SetActive(true);
                    break;
                case SectionType.MEDIUM:
                    NightDecor.SetActive(true);
                    break;
                case SectionType.HARD:
                    SnowDecor.SetActive(true);
                    break;
                case SectionType.EXTREME:
                    MysticDecor.SetActive(true);
                    break;
                // Any unlisted section type falls back to the day decor.
                default:
                    DayDecor.SetActive(true);
                    break;
            }

            ScoreText.text = score.ToString();
            ScoreText.gameObject.SetActive(true);
        }


        // Position and rotation are saved first so the player can be put back right after the
        // single render.
        Vector3 realPos = PlayerControl.Instance.transform.position;
        Vector3 realRotation = PlayerControl.Instance.transform.localEulerAngles;
        PlayerControl.Instance.transform.position = PlayerPosition.transform.position;
        PlayerControl.Instance.CancelIdle();
        PlayerControl.Instance.m_Body.transform.localPosition = Vector3.zero;
        PlayerControl.Instance.TubaGO.SetActive(false);
        PlayerControl.Instance.transform.localEulerAngles = PlayerPosition.transform.localEulerAngles;
        // Render draws one frame into the target texture at once, so the player can be moved back
        // on the next lines.
        ScreenshotCamera.Render();
        PlayerControl.Instance.transform.position = realPos;
        PlayerControl.Instance.transform.localEulerAngles = realRotation;
        PlayerControl.Instance.StartIdle();
    }

    public Texture2D GetTextureFromScreenshot()
    {
        RenderTexture tex = ScreenshotCamera.targetTexture;
        // ReadPixels reads from RenderTexture.active, so the camera's target is made active first.
        RenderTexture.active = tex;
        // The texture matches the render target size; RGB24 has no alpha channel.
        Texture2D originalTexture = new Texture2D(ScreenshotCamera.targetTexture.width, ScreenshotCamera.targetTexture.height, TextureFormat.RGB24, false);
        for (int x = 0; x < originalTexture.width; x++)
        {
            for (int y = 0; y < originalTexture.height; y++)
            {
                originalTexture.SetPixel(x, y, Color.clear);
            }
        }
        originalTexture.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        // Apply pushes the pixel changes to the GPU. Each call creates a new Texture2D, which the
        // caller holds.
        originalTexture.Apply();

        return originalTexture;
    }
	
}
