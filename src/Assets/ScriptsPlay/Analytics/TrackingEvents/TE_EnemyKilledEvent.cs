public class TE_EnemyKilledEvent : TrackingEvent
{
    /*
     Title: Enemy killed_IN
     params: EnemyType enemy_type
             CaseType enemy_case_type (case type where the enemy died)
             CaseType previous_case_type (case type where the player was before killing)
             Bool hidden_status (hidden status of the player before killing)
             dashing_status (dashing status of the player before killing)
     Description: Enemy killed by the player
     */

    string enemyTypeKey = "enemy_type";
    string enemyCaseTypeKey = "enemy_case_type";
    string prevCaseKey = "previous_case_type";
    string hiddenStatusKey = "hidden_status";
    string dashingStatusKey = "dashing_status";

    /// <summary>
    /// This leaves the payload empty. Every getter below throws until Init has run.
    /// </summary>
    public TE_EnemyKilledEvent() : base(EventType.KILL_ENEMY)
    {
    }

    public TE_EnemyKilledEvent(EnemyType enemyType, CaseType enemyCaseType, CaseType prevCase, bool hiddenStatus,
        bool dashingStatus) : base(EventType.KILL_ENEMY)
    {
        Init(enemyType, enemyCaseType, prevCase, hiddenStatus, dashingStatus);
    }

    /// <summary>
    /// The keys written here must match the getters. Calling Init again overwrites the previous
    /// values.
    /// </summary>
    public void Init(EnemyType enemyType, CaseType enemyCaseType, CaseType prevCase, bool hiddenStatus, bool dashingStatus)
    {
        SetData(enemyTypeKey, enemyType);
        SetData(enemyCaseTypeKey, enemyCaseType);
        SetData(prevCaseKey, prevCase);
        SetData(hiddenStatusKey, hiddenStatus);
        SetData(dashingStatusKey, dashingStatus);
    }

    public EnemyType GetEnemyType()
    {
        return (EnemyType) GetData(enemyTypeKey);
    }

    public CaseType GetEnemyCaseType()
    {
        return (CaseType) GetData(enemyCaseTypeKey);
    }

    public CaseType GetPreviousCaseType()
    {
        return (CaseType) GetData(prevCaseKey);
    }

    /// <summary>
    /// An absent value throws on unboxing rather than returning false.
    /// </summary>
    public bool GetHiddenStatus()
    {
        return (bool) GetData(hiddenStatusKey);
    }

    public bool GetDashingStatus()
    {
        return (bool) GetData(dashingStatusKey);
    }
}
