/*
 * Alarm trap: triggering shows feedback text and the alarm display, alerts enemies, sinks the trap
 * 0.9 over 0.25 seconds, clears m_TrapActive so it fires once, plays its sound, and schedules
 * StopAlert through a ScoreTimer.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class Trap_AlertEnemies : Trap
{
    #region Member Variables
    public AudioClip m_TrapSoundEffect;
    #endregion

    #region Functions

    public override void ApplyTrapEffect()
    {
        FXManager.Instance.PlayFeedbackText("TRIGGERED ALARM!");
        Enemy.TriggerAlert();
        FXManager.Instance.DisplayAlarm();
        LeanTween.moveLocalY(this.gameObject, -0.9f, 0.25f);
        m_TrapActive = false;
        SoundManager.Instance.Play(m_TrapSoundEffect);

        ScoreTimer m_ScoreTimer = new ScoreTimer();
        // The alert length is a fixed 15, not ScoreDuration.
        m_ScoreTimer.Init(15, new Action(StopAlert));
    }

    /// <summary>
    /// Undoes both alarm effects started in ApplyTrapEffect.
    /// </summary>
    public void StopAlert()
    {
        FXManager.Instance.StopDisplayAlarm();
        Enemy.StopAlert();
    }
    #endregion




    #region O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O
    #region UNetVersion
    void UNetVersion()
    {

    }
    #endregion
    #region SERIALIZE/DESERIALIZE
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }
    // Called when a new entity enters scope (or when it configures for the first time)
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    #endregion
    #endregion
}
