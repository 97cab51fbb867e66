/*
 * Ability that reports INSTANT and only logs when triggered, unless a subclass overrides
 * TriggerAbility.
 */
using UnityEngine;

public class InstantAbility : SpecialAbility
{
    public override AbilityType AbilityType
    {
        get
        {
            return AbilityType.INSTANT;
        }
    }

    public override void TriggerAbility()
    {
        Debug.LogError("TRIGGERED INSTANT ABILTY");
    }
}
