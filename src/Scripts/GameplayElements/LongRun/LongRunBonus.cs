using System;
using UnityEngine;

// One permanent upgrade: its reward (a percentage, or orbs for the magic chest) grows with the orbs invested, up to a cap
[Serializable]
public class LongRunBonus
{
    public LongRunBonusType Type;
    public float BaseReward;
    public float RewardPerOrb;
    public float MaxReward;

    public float GetCurrentReward(int investedAmount)
    {
        return Mathf.Min(BaseReward + RewardPerOrb * investedAmount, MaxReward);
    }
}
