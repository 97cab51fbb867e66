/*
 * Counts power-up uses and calls Win once the count reaches the target from Config. Reset zeroes
 * the count, and GetProgression reports the ratio.
 */
using UnityEngine;

[System.Serializable]
public class C_UseXPowerUps : Challenge
{
    private int objective;
    private int current;

    public override void Init()
    {
        type = ChallengeType.UseXPowerUps;
        ChallengesManager.Instance.Listen(this, EventType.USE_POWER_UP, OnUpdateEvent);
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
        // Each USE_POWER_UP event counts once; with a target of 0, the first use already wins.
        current++;
        if (current >= objective)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Progress is 1 for a target of 0 and clamps to 1 at or past the target; e.g. 1 of 4 uses
        // gives 0.25.
        if (objective == 0 || current >= objective) return 1;

        return (float)current / (float)objective;
    }

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Use X power ups", "Utilise X powerups", "Utilizar X powerups", "Uso X powerups", "Verwenden X powerups"));

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return s.Replace("X", objective.ToString());
        }
    }
}
