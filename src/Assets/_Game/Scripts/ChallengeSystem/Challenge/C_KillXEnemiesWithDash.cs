/*
 * Counts enemy kills flagged as made during a dash and calls Win once the count reaches the target
 * set by Config. Kill events arrive through the listener registered in Init, and Reset clears the
 * count.
 */
using UnityEngine;

[System.Serializable]
public class C_KillXEnemiesWithDash : Challenge
{
    int nbEnemiesToKillDashing;
    int enemyKilled;

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies with Dash", "Attaque X ennemis avec le Dash", "Dash X enemigos ", "Dash X nemici", "Angriff X feinde mit Dash"));

    public override void Init()
    {
        type = ChallengeType.KillXEnemiesWithTheDash;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    public Challenge Config(int nbEnemiesToKillDashing)
    {
        this.nbEnemiesToKillDashing = nbEnemiesToKillDashing;

        return this;
    }

    protected override void Reset()
    {
        enemyKilled = 0;
    }

    void OnEnemyKilled(TrackingEvent evt)
    {
        TE_EnemyKilledEvent e = (TE_EnemyKilledEvent)evt;

        // Only kills whose event reports a dash advance the count; with a target of 3, the third
        // dash kill triggers Win.
        bool isDashing = e.GetDashingStatus();

        if (isDashing)
        {
            enemyKilled++;

            if (enemyKilled >= nbEnemiesToKillDashing)
                Win();
        }
    }

    public override float GetProgression()
    {
        // A target of 0 reports full progress; otherwise the plain ratio is returned, e.g. 1 dash
        // kill of 4 gives 0.25.
        if (nbEnemiesToKillDashing == 0) return 1;

        return (float)enemyKilled / (float)nbEnemiesToKillDashing;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            // Every capital X in the localized string becomes the target number.
            return s.Replace("X", nbEnemiesToKillDashing.ToString());
        }
    }
}
