/*
 * Runs the five-second continue countdown after a game over. StartCountDown shows 5 and schedules
 * DecreaseCountdown once a second while IsActive is true. When the count drops below zero,
 * CancelContinue ends the game. TryContinue stops the countdown, logs the attempt, and then either
 * plays a continue ad whose callback resumes the game or cancels at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PanelContinue : Panel 
{
    public static PanelContinue Instance;

    public Text CountdownText;
    GameObject m_CountdownGO;

    public AudioClip NormalTickSound;
    public AudioClip UrgentTickSound;

    public bool IsActive = false;
    public int RemainingSeconds = -1;

    private int ltid = -1;

    void Awake()
    {
        Instance = this;
        m_CountdownGO = CountdownText.gameObject;
    }

	public void StartCountDown()
	{
		IsActive = true;
		RemainingSeconds = 5;
		CountdownText.text = RemainingSeconds.ToString();
		// Timeline: 5 is shown at once and becomes 4, 3, 2, 1 and 0 on the following seconds; on
		// the sixth second the count reaches -1 and the game ends.
		Invoke("DecreaseCountdown", 1f);
	}

	public void DecreaseCountdown()
	{
		// Cancelling first prevents stacked schedules if the method is called while another call
		// is still pending.
		CancelInvoke("DecreaseCountdown");

		if(IsActive == false)
			return;

		RemainingSeconds--;

		if(RemainingSeconds < 0)
		{
			CancelContinue();
		}
		else
		{
			Invoke("DecreaseCountdown", 1f);
			
			// The text changes at the peak of a quick scale pulse. The value 4 plays the normal
			// tick, and 3 down to 0 play the urgent tick.
			ltid = LeanTween.scale(m_CountdownGO, new Vector3(1.25f,1.25f,1.25f) ,0.125f).setOnComplete(delegate(object w)
			{
				CountdownText.text = RemainingSeconds.ToString();
				if(RemainingSeconds > 3)
				{
					SoundManager.Instance.Play(NormalTickSound);
				}
				else
				{
					SoundManager.Instance.Play(UrgentTickSound);
				}
				ltid = LeanTween.scale(m_CountdownGO, Vector3.one ,0.125f).id;
			}).id;
		}
	}

	public void TryContinue()
	{
		// Stops the countdown before the ad so it cannot end the game while the ad is playing.
		CancelInvoke("DecreaseCountdown");
		IsActive = false;

		// The map section comes from the player's cached grid z cast to int, and its name is used
		// only in analytics.
		MapSection lastSection = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);

        if(GoogleAnalyticsV3.instance != null)
        {
			GoogleAnalyticsV3.instance.LogEvent("Endless", "User Clicked Continue", lastSection.name, GameManager.Instance.CurrentSession.Score);
        }
        Analytics.CustomEvent("User Clicked Continue Endless", new Dictionary<string, object>
        {
			{ "SessionMoney", GameManager.Instance.CurrentSession.Money},
			{ "SessionScore", GameManager.Instance.CurrentSession.Score},
            {"Costume", PlayerControl.Instance.m_Costume.ItemRealId },
			{"LastSection", lastSection.name }
        }
        );

		if(SEC_AdManager.Instance.AdAvailableContinue)
		{
			SEC_AdManager.Instance.ShowAdForAction(Continue);
		}
		else
		{
			CancelContinue();
		}
	}

	public void CancelContinue()
	{
		IsActive = false;
		GameManager.Instance.GameIsOver = false;
		GameManager.Instance.GameOver(true);
	}

	public void Continue()
	{
		GameManager.Instance.Continue();
	}
}
