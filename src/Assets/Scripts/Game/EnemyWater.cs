/*
 * An enemy that differs from the base Enemy only in the case types it may enter: free cases and
 * water. Every other listed type, and any unrecognised one, is refused.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyWater : Enemy
{
    public override bool IsCaseCompatible(CaseType _caseType)
    {
        bool result = false;
        switch (_caseType)
        {
            case CaseType.OBSTACLE:
                result = false;
                break;
            case CaseType.LOW_OBSTACLE:
                result = false;
                break;
            case CaseType.FREE:
                result = true;
                break;
            case CaseType.HIDING_SPOT:
                result = false;
                break;
            case CaseType.WATER:
                result = true;
                break;
            case CaseType.BREAKABLE:
                result = false;
                break;
            // Water hiding spots are refused, just as land hiding spots are.
            case CaseType.WATER_HIDING_SPOT:
                result = false;
                break;
            default:
                // An unrecognised case type is logged as an error and still refused, so an added
                // CaseType blocks this enemy until a case is added here.
                Debug.LogError("No casetype recognized");
                result = false;
                break;

        }

        return result;

    }

    private void UNetVersion()
    {
    }
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
