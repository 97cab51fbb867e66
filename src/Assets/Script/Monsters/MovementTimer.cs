/*
 * Counts down player moves. Init subscribes to the player-control move event, and each move
 * decrements RemainingMovements. When the count reaches zero, the end callback runs and the
 * subscription is removed.
 */
using UnityEngine;
using System;

public class MovementTimer
{
    public int RemainingMovements = 0;
    Action m_CallbackOnEnd;

    public void Init(int duration, Action actionOnEnd)
    {
        // A null callback keeps any previously stored one.
        if (actionOnEnd != null)
            m_CallbackOnEnd = actionOnEnd;

        // A duration of 0 or less ends the timer on the first move.
        RemainingMovements = duration;


        PlayerControl.Instance.OnMovableAboutToMove += PlayerControl_Instance_OnMovableAboutToMove;

    }

    void PlayerControl_Instance_OnMovableAboutToMove(Vector3 destinationRealWorld, float duration)
    {
        CheckTimer();
    }

    public void CheckTimer()
    {
        RemainingMovements--;

        if (RemainingMovements <= 0)
        {
            if (m_CallbackOnEnd != null)
                m_CallbackOnEnd();

            PlayerControl.Instance.OnMovableAboutToMove -= PlayerControl_Instance_OnMovableAboutToMove;
        }
    }
}
