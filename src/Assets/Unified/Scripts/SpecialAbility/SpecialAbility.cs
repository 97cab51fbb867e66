/*
 * Base class for abilities. By default it reports INSTANT with no targeting, and its trigger and
 * cancel methods only log errors, so subclasses override them.
 */
using UnityEngine;

public class SpecialAbility : MonoBehaviour
{
    public virtual AbilityType AbilityType
    {
        get
        {
            return AbilityType.INSTANT;
        }
    }

    public virtual bool Targeting
    {
        get
        {
            return false;
        }
    }

    public virtual void TriggerAbility()
    {
        Debug.LogError("TriggerAbility - You must override this");
    }

    public virtual void CancelAbility()
    {
        Debug.LogError("TriggerAbility - You must override this");
    }
}
