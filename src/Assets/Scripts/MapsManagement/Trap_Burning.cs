/*
 * Burning trap: sets the player burning and schedules StopBurning after ScoreDuration.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class Trap_Burning : Trap
{
    #region Functions

    public override void ApplyTrapEffect()
    {
        // m_TrapActive stays set, so each later move onto this cell starts burning again with its
        // own timer.
        PlayerControl.Instance.StartBurning();
        ScoreTimer m_ScoreTimer = new ScoreTimer();
        // The timer calls StopBurning on the player instance current at this moment.
        m_ScoreTimer.Init(ScoreDuration, new Action(PlayerControl.Instance.StopBurning));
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
