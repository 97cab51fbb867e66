/*
 * Counts chest pickup events and calls Win once the count reaches the target from Config. Reset
 * zeroes the count, and GetProgression reports the clamped ratio.
 */
using UnityEngine;

[System.Serializable]
public class C_PickupXChests : Challenge
{
    private int objective;
    private int current;

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Find X chests", "Trouve X coffres", "Encuentra X cofres", "Trovare X baule", "Finden X truhen"));

    public override void Init()
    {
        type = ChallengeType.PickupXChests;
        ChallengesManager.Instance.Listen(this, EventType.PICKUP_CHEST, OnUpdateEvent);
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
        // Each PICKUP_CHEST event counts as one chest; with a target of 0, the first pickup wins.
        current++;
        if (current >= objective)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Progress is 1 for a target of 0 and clamps to 1 at or past the target; e.g. 2 of 3
        // chests gives about 0.67.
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
