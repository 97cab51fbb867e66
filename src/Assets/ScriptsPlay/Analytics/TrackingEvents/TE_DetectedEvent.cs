public class TE_DetectedEvent : TrackingEvent
{
    /*Title: Detected_IN
     Params: EnemyType enemy_type
     Description: The player will send this event when he is detected
     */
    string enemyTypeKey = "enemy_type";

    /// <summary>
    /// This leaves the payload empty. Call Init before GetEnemyType, or the enum cast of null
    /// throws.
    /// </summary>
    public TE_DetectedEvent() : base(EventType.DETECTED)
    {
    }

    public TE_DetectedEvent(EnemyType enemyType) : base(EventType.DETECTED)
    {
        Init(enemyType);
    }

    public void Init(EnemyType enemyType)
    {
        SetData(enemyTypeKey, enemyType);
    }

    public EnemyType GetEnemyType()
    {
        return (EnemyType) GetData(enemyTypeKey);
    }
}
