using UnityEngine;
using System.Collections.Generic; //Custom serialisation 
using System;
using UObject = UnityEngine.Object;

/// <summary>
/// Challenge.
/// Base class for a single challenge
/// A challenge is a task with a single objective
/// Only when that objective is met, you won the challenge
/// and can retrieve rewards
/// </summary>
[Serializable]
public class Challenge
{
    public ChallengeType type = ChallengeType.UNDEFINED;
    private bool success;
    protected Reward reward;

    /// <summary>
    /// Uses local time from DateTime.Now, and RemainingTimeString also compares against local time.
    /// </summary>
    private DateTime m_StartingDate;
    private DateTime m_ExpirationDate;
    private bool m_RewardCollected = false;

    public Challenge()
    {
        success = false;
        //start date is now
        m_StartingDate = DateTime.Now;
        // Init is virtual and runs from the base constructor before any subclass constructor body.
        // Overrides see subclass fields only at their initializer values.
        Init();
    }

    public delegate void ChallengeCompleted();

    /// <summary>
    /// Not serialized, so subscribers are lost after deserialization and must be attached again.
    /// </summary>
    [field: NonSerialized] public event ChallengeCompleted OnChallengeComplete;

    public DateTime ExpirationDate
    {
        get { return m_ExpirationDate; }
    }

    public Boolean RewardCollected
    {
        get { return m_RewardCollected; }
    }

    public DateTime StartDate
    {
        get { return m_StartingDate; }
    }

    public virtual string Description
    {
        get { return "Description not set for this challenge."; }
    }

    public void SetDates(DateTime startTime, TimeSpan expiration)
    {
        m_StartingDate = startTime;
        // For example, a start at 08:00 with a 24 h span expires at 08:00 the next day.
        m_ExpirationDate = startTime + expiration;
    }

    /// <summary>
    /// Init values. Use it to define target
    /// which is ChangeDependant
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Config this challenge.
    /// </summary>
    public virtual Challenge Config()
    {
        return this;
    }

    public Challenge AddReward(Reward reward)
    {
        this.reward = reward;
        return this;
    }


    /// <summary>
    /// Reset this member values. _SHOULD_ be called
    /// in the body _OR_ at the end of each Win and Lose
    /// method. Unless you know what you are doing.
    /// </summary>
    protected virtual void Reset()
    {
    }

    /// <summary>
    /// You can win, but you remain in the loop
    /// until the ChallengeManager decides when to
    /// remove this challenge and move on to the
    /// next one.
    /// </summary>
    public virtual void Win()
    {
        // Repeated wins are ignored, so EndChallenge and OnChallengeComplete fire only once per
        // success.
        if (success)
        {
            return;
        }
        success = true;
        Debug.Log("Win !");
        ChallengesManager.Instance.EndChallenge(this);
        if (OnChallengeComplete != null)
        {
            OnChallengeComplete();
        }
    }

    /// <summary>
    /// You */can/* loose. That will stop the the current challenge loop
    /// and restart it. This does _not_ affect the current level, but
    /// only the challenge presence.
    /// </summary>
    public virtual void Lose()
    {
        // Lose does not check success, so it always calls EndChallenge, even after a win.
        success = false;
        Debug.Log("Lose !");
        ChallengesManager.Instance.EndChallenge(this);
    }

    /// <summary>
    /// Gets the reward.
    /// </summary>
    public Reward GetReward()
    {
        return reward;
    }

    public virtual Challenge GetLevelUpChallenge()
    {
        Debug.LogWarning("[Challenge] GetLevelUpChallenge is supposed to be overwriten");
        return new Challenge();
    }

    public virtual float GetProgression()
    {
        return success ? 1f : 0f;
    }

    public Reward CollectReward()
    {
        // Only the first call returns the reward; later calls return null.
        if (!m_RewardCollected)
        {
            m_RewardCollected = true;
            return reward;
        }
        return null;
    }


    public string RemainingTimeString
    {
        get
        {
            // Once the challenge has expired, every component is zero or negative, so the seconds
            // branch is used.
            TimeSpan result = m_ExpirationDate - DateTime.Now;
            string timeString;
            if (result.Days > 0)
            {
                // For example, 1 day 3 h 4 min 5 s renders as "1 <days> 03h 04m 05s".
                timeString = string.Format("{0:D1} " + LanguageManager.LocalizedText_Days + " {1:D2}h {2:D2}m {3:D2}s", result.Days, result.Hours, result.Minutes, result.Seconds);
            }
            else if (result.Hours > 0)
            {
                timeString = string.Format("{0:D2}h {1:D2}m {2:D2}s", result.Hours, result.Minutes, result.Seconds);
            }
            else if (result.Minutes > 0)
            {
                timeString = string.Format("{0:D2}m {1:D2}s", result.Minutes, result.Seconds);
            }
            else
            {
                timeString = string.Format("{0:D2}s", result.Seconds);
            }
            return timeString;
        }
    }
}
