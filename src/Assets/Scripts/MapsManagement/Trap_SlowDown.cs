/*
 * Slow-down trap: fires once, showing feedback text, slowing the player until a ScoreDuration
 * timer calls StopSlowDown, sinking the trap 0.9 over 0.25 seconds and playing its sound.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class Trap_SlowDown : Trap
{
    #region Member Variables
    public AudioClip m_TrapSoundEffect;
    public bool AlreadyTriggered;
    #endregion
    #region Functions

    public override void ApplyTrapEffect()
    {
        if (AlreadyTriggered)
            return;
        // Both AlreadyTriggered and m_TrapActive end up set, so neither this guard nor the base
        // check lets it fire again.
        AlreadyTriggered = true;
        FXManager.Instance.PlayFeedbackText("TRIGGERED TRAP!");
        PlayerControl.Instance.StartSlowDown();
        LeanTween.moveLocalY(this.gameObject, -0.9f, 0.25f);
        m_TrapActive = false;
        SoundManager.Instance.Play(m_TrapSoundEffect);
        ScoreTimer m_ScoreTimer = new ScoreTimer();
        m_ScoreTimer.Init(ScoreDuration, new Action(PlayerControl.Instance.StopSlowDown));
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
