// The game's small shared types: enums, delegates and interfaces (global namespace; EventType shadows UnityEngine.EventType)

// Kind of a grid case; FREE must be 0 (MapSection.CacheStaticMap), NORMAL and BASIC name the same plain walkable case
public enum CaseType { FREE, OBSTACLE, LOW_OBSTACLE, WATER, HIDING_SPOT, WATER_HIDING_SPOT, BREAKABLE, NORMAL = FREE, BASIC = FREE }

/// <summary>
/// Declared in the global namespace, so in files with "using UnityEngine" a plain EventType means
/// this enum, and Unity's own one must be written as UnityEngine.EventType.
/// </summary>
public enum EventType
{
    UNDEFINED, MOVE, SCORE, MONEY, LEVEL_START, LEVEL_END, PAUSE_GAME, RESUME_GAME, KILL_ENEMY, DETECTED, DASH, UNDERWATER,
    BREAK, HIDE, STEAL_VALUABLE, PICKUP_ITEM, PICKUP_CHEST, PICKUP_POWERUP, USE_POWER_UP, MISSION_SUCESS, CHALLENGES_READY,
    CHALLENGES_LOADED, WATERFALL_WALK, UNLOCK_MEDAL, UI_BOUGHT_TELEPORT, UI_BOUGHT_POWER_UP, STORE_READY, BIRD_FRIGHTENED, CHALLENGES_SAVED
}

/// <summary>
/// Handler signature for tracked game events.
/// </summary>
public delegate void EventAction(TrackingEvent evt);

public interface ITrackingEvent { }

/// <summary>
/// UNDEFINED is 0, so an unset challenge field reads as UNDEFINED.
/// </summary>
public enum ChallengeType
{
    UNDEFINED, GoThroughXLevels, PickUpXPreciousItems, KnockOutXEnemies, FrightenXBirds, DiveIntoWaterXTimes, BlinkXTimes,
    GoThroughXLevelsWithoutKillingAnyone, KillEveryoneInOneEntireLevel, BreakXWalls, RunXCasesOnWater, KillXEnemiesFromHidingSpot,
    KillXEnemiesWithTheDash, CollectXOrbs, GoThroughALevelInLessThanXSeconds, KillXEnemiesInLessThanTseconds, RetryXTimes, ScoreX,
    UseXPowerUps, MoveXCases, PickupXChests, FinishXMissions
}

public enum SectionType { EASY, MEDIUM, HARD, EXTREME }

// Same order as ThemeManager's themes
public enum MapThemes { NORMAL, NIGHT, SNOW, MYSTIC }

// G ground, X hole, W water, H high block, CB/CE cascade begin/end
public enum GroundType { G, X, W, H, CB, CE }

// The five real power-ups are 0..4 (Random.Range(0, 5))
public enum PowerUpType { PU_CAMO, PU_CLONE, PU_MAKE_IT_RAIN, PU_POW, PU_SPEED, PU_UNDEFINED }

public enum LongRunBonusType { SPEED_BOOST, SECOND_CHANCE, MAGIC_CHEST_BOOST, CRITICAL_HIT }

public enum RewardType { UNDEFINED }

public enum EnemyType { NORMAL, ARMORED, CROW, WATCHTOWER }

public enum EnemyState { NORMAL, SUSPICIOUS, ALERTED, DEAD }

public enum MovableState { NORMAL, SUBMERGED, HIDDEN }

/// <summary>
/// WAIT is 0, so a default MovementDirection means no move.
/// </summary>
public enum MovementDirection { WAIT, UP, DOWN, LEFT, RIGHT, LOOK_UP, LOOK_DOWN, LOOK_LEFT, LOOK_RIGHT }

// Each value is the hearing radius of the sound, in cases
public enum SoundLoudness { MEDIUM = 5 }

public enum AbilityType { INSTANT, TARGET }

public enum ActorType { PLAYER, ENEMY, BREAKABLE }

public delegate void EnemyKilled(Enemy enemy);
