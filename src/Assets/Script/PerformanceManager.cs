/*
 * Adjusts graphics quality to the frame rate. Three levels change the shadows of the listed lights
 * and the target frame rate, and the chosen level is saved in PlayerPrefs under Quality. Start and
 * regaining focus reapply the saved level, and losing focus caps the frame rate at 30. Update
 * steps down one level after frames stay under LowFPSThreshold for more than three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerformanceManager : MonoBehaviour
{
    public List<Light> LightsInScene = new List<Light>();
    float deltaTime = 0.0f;
    float currentFPS = 30;
    float avgFPS = 30;
    public float LowFPSThreshold = 25;
    public float MediumFPSThreshold = 30;

    public int CurrentLevel = 2;

    bool frameDrop = false;
    float frameDropStart;

    // Use this for initialization
    void Start()
    {
        int QualityLevel = PlayerPrefs.GetInt("Quality", 2);
        SetQualityLevel(QualityLevel);
    }


    void OnApplicationFocus(bool focusStatus)
    {

        if (focusStatus)
        {
            SetQualityLevel(PlayerPrefs.GetInt("Quality", 2));
        }
        else
        {
            Application.targetFrameRate = 30;
        }
    }

    void Update()
    {
        // The instantaneous rate comes from the unscaled frame time, so a 0.05 s frame reads 20
        // FPS whatever the time scale.
        currentFPS = 1.0f / Time.unscaledDeltaTime;

        if (currentFPS < LowFPSThreshold)
        {

            if (!frameDrop)
            {
                frameDrop = true;
                frameDropStart = Time.realtimeSinceStartup;
            }
            else
            {
                // After a drop lasts 3 s, quality falls one level. SetQualityLevel clears
                // frameDrop, so the next step down needs another 3 s.
                if (Time.realtimeSinceStartup > frameDropStart + 3)
                {
                    SetQualityLevel(CurrentLevel - 1);
                }
            }
        }
        else
        {
            frameDrop = false;
        }
    }

    public void SetQualityLevel(int level)
    {
        // Out-of-range levels are clamped to 0..2, so CurrentLevel - 1 from level 0 stays at 0.
        if (level < 0)
            level = 0;

        if (level > 2)
            level = 2;

        if (level == 0)
        {
            ///LOW QUALITY

            foreach (Light l in LightsInScene)
            {
                l.shadows = LightShadows.None;
            }

            Application.targetFrameRate = 45;
        }
        else if (level == 1)
        {
            ///MEDIUM QUALITY

            foreach (Light l in LightsInScene)
            {
                l.shadows = LightShadows.Hard;
                l.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
            }

            Application.targetFrameRate = 45;
        }
        else
        {

            //HIGH QUALITY

            foreach (Light l in LightsInScene)
            {
                l.shadows = LightShadows.Soft;
                l.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Medium;
            }

            Application.targetFrameRate = 60;
        }

        frameDrop = false;

        CurrentLevel = level;

        // Saving here lets a step down persist across restarts and focus changes.
        PlayerPrefs.SetInt("Quality", CurrentLevel);
    }
}
