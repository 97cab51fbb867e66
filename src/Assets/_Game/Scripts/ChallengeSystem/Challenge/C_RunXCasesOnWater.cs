/*
 * Counts player moves that end on a water case and calls Win when the count reaches the target
 * from Config. Move events are read as TE_PlayerMovesEvent to get the destination case type.
 */
using UnityEngine;

[System.Serializable]
public class C_RunXCasesOnWater : Challenge
{
    private int nbCasesOnWaterToWin;
    private int nbCasesOnWater;

    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription("Run X steps on water", "Cours X pas sur l'eau", "Correr X pasos sobre el agua", "Eseguire X passaggi su acqua", "Fuhren X schritte auf dem wasser"));

    public override void Init()
    {
        type = ChallengeType.RunXCasesOnWater;
        ChallengesManager.Instance.Listen(this, EventType.MOVE, OnMove);
    }

    public Challenge Config(int nbCasesOnWaterToWin)
    {
        this.nbCasesOnWaterToWin = nbCasesOnWaterToWin;

        return this;
    }

    protected override void Reset()
    {
        nbCasesOnWater = 0;
    }

    void OnMove(TrackingEvent evt)
    {
        TE_PlayerMovesEvent e = (TE_PlayerMovesEvent)evt;

        CaseType destinationCaseType = e.GetDestinationCaseType();

        // Plain water and water hiding spots both count; moves onto any other case type are
        // ignored.
        if (destinationCaseType == CaseType.WATER || destinationCaseType == CaseType.WATER_HIDING_SPOT)
        {
            nbCasesOnWater++;

            if (nbCasesOnWater >= nbCasesOnWaterToWin)
            {
                Win();
            }
        }
    }

    public override float GetProgression()
    {
        // A target of 0 gives 1; otherwise the ratio is used. For example, 4 of 8 water steps
        // gives 0.5, and exactly reaching the target gives 8/8 = 1 through the division.
        if (nbCasesOnWaterToWin == 0 || nbCasesOnWater > nbCasesOnWaterToWin) return 1;

        return (float)nbCasesOnWater / (float)nbCasesOnWaterToWin;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return s.Replace("X", nbCasesOnWaterToWin.ToString());
        }
    }
}
