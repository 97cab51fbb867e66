/*
 * Adds up the points carried by score events and calls Win once the running total reaches the
 * target from Config. Unlike the counting challenges, a single event can advance progress by any
 * amount.
 */
using UnityEngine;

[System.Serializable]
public class C_ScoreXPoints : Challenge
{
    private int pointsToWin;
    private int pointsScored;

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Score X points", "Marque X points", "Conseguir X puntos", "Segnare X punti", "Score X punkte"));

    public override void Init()
    {
        type = ChallengeType.ScoreX;
        ChallengesManager.Instance.Listen(this, EventType.SCORE, OnScoreUpdate);
    }

    public Challenge Config(int _pointsToWin)
    {
        pointsToWin = _pointsToWin;

        return this;
    }

    protected override void Reset()
    {
        pointsScored = 0;
    }

    void OnScoreUpdate(TrackingEvent evt)
    {
        // Each SCORE event carries its points in the "point_scored" data entry; e.g. events of 30
        // and 50 toward a target of 70 win on the second event.
        pointsScored += evt.GetData<int>("point_scored");

        if (pointsScored >= pointsToWin)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // A target of 0, or a total above it, gives 1; e.g. 25 of 100 points gives 0.25.
        if (pointsToWin == 0 || pointsScored > pointsToWin) return 1;

        return (float)pointsScored / (float)pointsToWin;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return s.Replace("X", pointsToWin.ToString());
        }
    }
}
