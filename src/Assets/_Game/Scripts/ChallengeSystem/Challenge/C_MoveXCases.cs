/*
 * Counts player move events and calls Win when the count reaches the target set by Config.
 * Progress is the ratio of moves to the target, clamped to 1.
 */
using UnityEngine;

[System.Serializable]
public class C_MoveXCases : Challenge
{
    private int objective;
    private int current;

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Move X times", "Avance X fois", "Mover X veces", "Spostare X volte", "Bewegen X mal"));

    public override void Init()
    {
        type = ChallengeType.MoveXCases;
        ChallengesManager.Instance.Listen(this, EventType.MOVE, OnUpdateEvent);
    }

    public Challenge Config(int objective)
    {
        this.objective = objective;

        return this;
    }

    protected override void Reset()
    {
        current = 0;
    }

    void OnUpdateEvent(TrackingEvent evt)
    {
        // Each MOVE event counts as one step, regardless of where the player lands.
        current++;
        if (current >= objective)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // A target of 0, or a count at or past it, gives 1; e.g. 7 of 20 moves gives 0.35.
        if (objective == 0 || current >= objective) return 1;

        return (float)current / (float)objective;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return s.Replace("X", objective.ToString());
        }
    }
}
