/*
 * Counts level starts as played sessions and calls Win once the count reaches the target from
 * Config. Progress is the ratio of sessions played to that target.
 */
using UnityEngine;

[System.Serializable]
public class C_RetryXTimes : Challenge
{
    private int nbRetriesToWin;
    private int nbRetries;

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Play X sessions", "Joue X parties", "Juega X sesiones", "Giocare X sedute", "spielen X sitzungen"));

    public override void Init()
    {
        type = ChallengeType.RetryXTimes;
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnRetry);
    }

    public Challenge Config(int nbRetriesToWin)
    {
        this.nbRetriesToWin = nbRetriesToWin;

        return this;
    }

    protected override void Reset()
    {
        nbRetries = 0;
    }

    void OnRetry(TrackingEvent evt)
    {
        // Every LEVEL_START event counts, including a level's first play, not only restarts.
        nbRetries++;

        if (nbRetries >= nbRetriesToWin)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // A target of 0 gives 1; otherwise, e.g., 2 of 5 sessions gives 0.4.
        if (nbRetriesToWin == 0) return 1;

        return (float)nbRetries / (float)nbRetriesToWin;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return s.Replace("X", nbRetriesToWin.ToString());
        }
    }
}
