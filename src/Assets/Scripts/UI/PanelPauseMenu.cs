/*
 * Pause panel that refreshes a list of challenge displayers. A full update shows information and
 * progression, then saves challenges. Update re-shows only the information once a second, so
 * displayed times keep moving. The first full update runs silently when CHALLENGES_READY fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelPauseMenu : Panel
{
    #region Singleton

    public static PanelPauseMenu Instance;

    #endregion

    public List<ChallengeDisplayer> ChallengeDisplayers = new List<ChallengeDisplayer>();

	#region Private Interface
    /// <summary>
    /// Time of the last refresh; any call to either update resets it, so the per-second refresh
    /// counts from the most recent one.
    /// </summary>
    private float lastCall;
	#endregion

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        EventManager.Instance.Listen(EventType.CHALLENGES_READY,FirstUpdate);
    }

    void OnDestroy()
    {
        EventManager.Instance.Forget(EventType.CHALLENGES_READY, FirstUpdate);
    }

    public void FirstUpdate(TrackingEvent t)
    {
        // Only this first update passes inSilence as true to DisplayProgression.
        UpdateChallengeDisplayers(true);
    }

    public void UpdateChallengeDisplayers()
    {
        UpdateChallengeDisplayers(false);
    }

    public void UpdateChallengeDisplayers(bool inSilence)
    {
        foreach (ChallengeDisplayer challengeDisplayer in ChallengeDisplayers)
        {
            challengeDisplayer.DisplayInformations();
            challengeDisplayer.DisplayProgression(inSilence);
        }

        lastCall = Time.time;

        ChallengesManager.Instance.SaveAllChallenges();
    }

    public void UpdateChallengeDisplayersInformation()
    {
        foreach (ChallengeDisplayer challengeDisplayer in ChallengeDisplayers)
        {
            challengeDisplayer.DisplayInformations();
        }

        lastCall = Time.time;
    }

    void Update()
    {
        if (Time.time > lastCall + 1.0f) // every 1 second, update informations (to display time last)
        {
            UpdateChallengeDisplayersInformation();
        }
    }
}
