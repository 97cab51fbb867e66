/*
 * Counts enemy kills made while the player is hidden and calls Win once that count reaches the
 * target. Init subscribes the kill handler, and Config sets the target and returns the instance
 * for chaining. Reset zeroes the count, and Description fills the target into the current
 * language's text.
 */
using UnityEngine;

[System.Serializable]
public class C_KillXEnemiesFromHidingSpot : Challenge
{
    static ChallengeLocalizedDescription m_DescriptionLocalized;
    int nbEnemiesToKillHiding;
    int enemyKilled;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies from bushes", "Attaque X ennemis depuis les buissons", "atacar X enemigos de arbustos", "Attaccare X nemici da cespugli", "Angriff X feinde von buschen"));

    public override void Init()
    {
        type = ChallengeType.KillXEnemiesFromHidingSpot;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    public Challenge Config(int nbEnemiesToKillHiding)
    {
        this.nbEnemiesToKillHiding = nbEnemiesToKillHiding;

        return this;
    }

    protected override void Reset()
    {
        enemyKilled = 0;
    }

    public override float GetProgression()
    {
        // A target of 0 counts as done, and counts at or past the target clamp to 1; e.g. 2 of 5
        // hidden kills gives 0.4.
        if (nbEnemiesToKillHiding == 0 || enemyKilled >= nbEnemiesToKillHiding) return 1;

        return (float)enemyKilled / (float)nbEnemiesToKillHiding;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            // Replace swaps every capital X in the localized text, so the number lands wherever
            // each language puts the placeholder.
            return s.Replace("X", nbEnemiesToKillHiding.ToString());
        }
    }

    void OnEnemyKilled(TrackingEvent evt)
    {
        // The event is read as TE_EnemyKilledEvent to get its hidden flag; kills while not hidden
        // leave the count unchanged.
        TE_EnemyKilledEvent e = (TE_EnemyKilledEvent)evt;

        bool hidden = e.GetHiddenStatus();

        if (hidden)
        {
            enemyKilled++;

            if (enemyKilled >= nbEnemiesToKillHiding)
            {
                Win();
            }
        }
    }
}
