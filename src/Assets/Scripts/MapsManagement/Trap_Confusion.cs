/*
 * Confusion trap: fires once, showing feedback text, confusing the player until a ScoreDuration
 * timer calls StopConfusion, and releasing the shared gas particles at the trap.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class Trap_Confusion : Trap
{
    #region Member Variables
    public bool AlreadyTriggered;
    #endregion

    #region Functions

    public override void ApplyTrapEffect()
    {
        // m_TrapActive stays true, so this flag alone makes the trap one-shot; later moves onto
        // the cell return here.
        if (AlreadyTriggered)
            return;
        AlreadyTriggered = true;
        FXManager.Instance.PlayFeedbackText("TRIGGERED TRAP!");
        PlayerControl.Instance.StartConfusion();
        ScoreTimer m_ScoreTimer = new ScoreTimer();
        m_ScoreTimer.Init(ScoreDuration, new Action(PlayerControl.Instance.StopConfusion));
        // The gas effect takes the trap's X and Z but a fixed height of -2.5.
        FXManager.Instance.gasReleaseParticles.transform.position = new Vector3(this.gameObject.transform.position.x, -2.5f, this.gameObject.transform.position.z);
        FXManager.Instance.gasReleaseParticles.Play();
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
