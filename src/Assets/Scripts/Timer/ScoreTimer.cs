using UnityEngine;

/// <summary>
/// Fires the callback once the score has risen by ScoreDuration since Init. The check runs only
/// when the player is about to move.
/// </summary>
public class ScoreTimer
{
    /// <summary>
    /// The score player has when you start the ScoreTimer.
    /// </summary>
    private int startingScore;

    /// <summary>
    /// The score player has to reach after starting the ScoreTimer. 
    /// Callback implemented by Action will be called when player reaches that score.
    /// </summary>
    public int ScoreDuration;

    private System.Action m_CallbackOnEnd;

    public ScoreTimer()
    {

    }

    public void Init(int duration, System.Action actionOnEnd)
    {
        // Passing null keeps any callback set by an earlier Init.
        if(actionOnEnd != null)
        {
            m_CallbackOnEnd = actionOnEnd;
        }
        ScoreDuration = duration;
        startingScore = GameManager.Instance.CurrentScore;
        // Every Init adds another subscription, which is removed only once the target score is
        // reached.
        PlayerControl.Instance.OnMovableAboutToMove += PlayerControl_Instance_OnMovableAboutToMove;
    }

    void PlayerControl_Instance_OnMovableAboutToMove(Vector3 destinationRealWorld, float duration)
    {
        CheckTimer();
    }

    public void CheckTimer()
    {
        // Example: with a start of 120 and a duration of 50, it fires at a score of 170 or above.
        if(GameManager.Instance.CurrentScore >= (startingScore + ScoreDuration))
        {
            if(m_CallbackOnEnd != null)
            { 
                m_CallbackOnEnd();
            }

            PlayerControl.Instance.OnMovableAboutToMove -= PlayerControl_Instance_OnMovableAboutToMove;
        }
    }
}
