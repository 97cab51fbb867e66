/*
 * Builds configured challenge instances from a type and a difficulty level. The level indexes
 * Level_ObjectiveMultiplier, clamped to the table's ends with an error log. Each case scales a
 * fixed base objective and a fixed base reward by that entry's two multipliers. The objective is
 * truncated to int before Config, while the reward is passed to Reward as a float. UNDEFINED or
 * unlisted types log an error and return null, so callers must check the result.
 */
using UnityEngine;
using System;

/// <summary>
/// Challenge factory.
/// Defines the challenges.
/// </summary>
public class ChallengeFactory
{
    /// <summary>
    /// Pair of scale factors for one level: one for the objective count and one for the reward
    /// amount.
    /// </summary>
    public struct LevelMultiplier
    {
        public float objectiveMultiplier;
        public float rewardMultiplier;
        public LevelMultiplier(float objectiveM, float rewardM)
        {
            objectiveMultiplier = objectiveM;
            rewardMultiplier = rewardM;
        }
    }

    /// <summary>
    /// Indexed by level, 0 to 10; level 0 leaves the base values unchanged.
    /// </summary>
    public static LevelMultiplier[] Level_ObjectiveMultiplier = new LevelMultiplier[]
    {
        new LevelMultiplier(1, 1),
        new LevelMultiplier(1.25f, 1.5f),
        new LevelMultiplier(1.5f, 2),
        new LevelMultiplier(2, 2.5f),
        new LevelMultiplier(2.5f, 3.0f),
        new LevelMultiplier(3, 4),
        new LevelMultiplier(4f, 5f),
        new LevelMultiplier(7f, 8.5f),
        new LevelMultiplier(8, 10),
        new LevelMultiplier(10, 15),
        new LevelMultiplier(15, 20),
    };

    /// <summary>
    /// Creates the new challenge.
    /// Defines all of the challenges.
    /// </summary>
    public static Challenge CreateNewChallenge(ChallengeType type)
    {
        // Level 0 uses multipliers of 1 and 1.
        return CreateNewChallenge(type, 0);
    }

    public static Challenge CreateNewChallenge(ChallengeType type, int level)
    {
        // This initial value is always replaced by one of the branches below.
        LevelMultiplier chalMult = new LevelMultiplier(1, 1);
        // Out-of-range levels are clamped rather than rejected: level 20 uses the last entry (15,
        // 20), and level -1 uses the first (1, 1).
        if (level >= (Level_ObjectiveMultiplier.Length))
        {
            Debug.LogError("Level too High");
            chalMult = Level_ObjectiveMultiplier[Level_ObjectiveMultiplier.Length - 1];
        }
        else if (level < 0)
        {
            Debug.LogError("Level too low");
            chalMult = Level_ObjectiveMultiplier[0];
        }
        else
        {
            chalMult = Level_ObjectiveMultiplier[level];
        }

        switch (type)
        {
            case ChallengeType.GoThroughXLevels:
                // At level 2 (1.5, 2) the objective is (int)(5 * 1.5) = 7 and the reward is 50 * 2
                // = 100.
                return new C_GoThroughXLevels().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.PickUpXPreciousItems:
                // Builds the same challenge class with the same values as PickupXChests.
                return new C_PickupXChests().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.KnockOutXEnemies:
                return new C_KnockOutXEnemies().Config((int)(15 * chalMult.objectiveMultiplier)).AddReward(new Reward(100 * chalMult.rewardMultiplier));
            case ChallengeType.FrightenXBirds:
                return new C_FrightenXBirds().Config((int)(10 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.DiveIntoWaterXTimes:
                return new C_DiveWaterXTimes().Config((int)(10 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.BlinkXTimes:
                return new C_BlinkXTimes().Config((int)(10 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.GoThroughXLevelsWithoutKillingAnyone:
                return new C_FinishXLevelsWithoutKill().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(100 * chalMult.rewardMultiplier));
            case ChallengeType.KillEveryoneInOneEntireLevel:
                // No objective count is configured here; only the reward scales with level.
                return new C_KillEveryoneInLevel().AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.BreakXWalls:
                return new C_BreakXWalls().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.RunXCasesOnWater:
                return new C_RunXCasesOnWater().Config((int)(50 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.KillXEnemiesFromHidingSpot:
                return new C_KillXEnemiesFromHidingSpot().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.KillXEnemiesWithTheDash:
                return new C_KillXEnemiesWithDash().Config((int)(10 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.CollectXOrbs:
                return new C_CollectXOrbs().Config((int)(20 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.GoThroughALevelInLessThanXSeconds:
                // The 15 passed to Config is the same at every level; only the reward scales.
                return new C_FinishALevelInXSeconds().Config(15).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.KillXEnemiesInLessThanTseconds:
                // The values 3 and 5f are fixed at every level; only the reward scales.
                return new C_KillXEnnemiesInLessThanTSeconds().Config(3, 5f).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.RetryXTimes:
                return new C_RetryXTimes().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.ScoreX:
                return new C_ScoreXPoints().Config((int)(50 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.UseXPowerUps:
                return new C_UseXPowerUps().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.MoveXCases:
                return new C_MoveXCases().Config((int)(100 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.PickupXChests:
                return new C_PickupXChests().Config((int)(5 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.FinishXMissions:
                // A base of 1 truncates: levels 1 and 2 give (int)1.25 and (int)1.5, both 1, and
                // level 3 gives 2.
                return new C_FinishXMissions().Config((int)(1 * chalMult.objectiveMultiplier)).AddReward(new Reward(50 * chalMult.rewardMultiplier));
            case ChallengeType.UNDEFINED:
                // Enum.GetName supplies the type's name for the log message.
                Debug.LogError("[Challenge Factory] Cant find Challenge initialiser for type " + Enum.GetName(typeof(ChallengeType), type));
                return null;
            default:
                Debug.LogError("[Challenge Factory] Cant find Challenge initialiser for type " + Enum.GetName(typeof(ChallengeType), type));
                return null;
        }
    }
}
