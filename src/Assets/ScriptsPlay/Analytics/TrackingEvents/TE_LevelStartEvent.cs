/// <summary>
/// Level-start tracking event that stores the level id, enemy count and difficulty under fixed
/// payload keys. The argument constructor fills them through Init, while the parameterless one
/// leaves them unset until Init is called.
/// </summary>
public class TE_LevelStartEvent : TrackingEvent
{
    /*Title: Level start_IN
     Params: string id_level
             int enemy_total_count
             string difficulty (Newbie, Expert, Bad...)
     Description: Player starts some level
     */

    string idLevelKey = "id_level";
    string enemyTotalCountKey = "enemy_total_count";
    /// <summary>
    /// Holds the SectionType value passed to Init.
    /// </summary>
    string difficultyKey = "difficulty";

    public TE_LevelStartEvent() : base(EventType.LEVEL_START)
    {
    }

    public TE_LevelStartEvent(string levelId, int enemyNumber, SectionType difficulty) : base(EventType.LEVEL_START)
    {
        Init(levelId, enemyNumber, difficulty);
    }

    public void Init(string levelId, int enemyNumber, SectionType difficulty)
    {
        SetData(idLevelKey, levelId);
        SetData(enemyTotalCountKey, enemyNumber);
        SetData(difficultyKey, difficulty);
    }

    public string GetLevelId()
    {
        return (string) GetData(idLevelKey);
    }

    public int GetEnemyNumber()
    {
        // Calling this before Init unboxes null and throws; GetLevelId would return null instead.
        return (int) GetData(enemyTotalCountKey);
    }

    public SectionType GetDifficulty()
    {
        return (SectionType) GetData(difficultyKey);
    }
}
