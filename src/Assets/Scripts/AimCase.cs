/*
 * Grid-snapped aim marker that shows itself only over cells the player can target.
 * CheckIfCaseCompatible reads the type and height of the cell it currently occupies from
 * MapManager and activates or deactivates its own GameObject. The serialization overrides just
 * forward to the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class AimCase : Snappable
{
    /// <summary>
    /// Cached in Awake, so CheckIfCaseCompatible must not run before Awake.
    /// </summary>
    private GameObject m_SelfGameObject;
    void Awake()
    {
        m_SelfGameObject = this.gameObject;
    }
    /// <summary>
    /// Enable the script to display the Aim Case
    /// </summary>
    public void CheckIfCaseCompatible(float playerHeight, float maxHeightDifference)
    {
        Vector3 caseToCheck = CurrentGridCase;
        // Both tests must pass. Only NORMAL cells qualify, and the height gap is inclusive: with
        // cell height 3, player height 2 and max 1, the gap of 1 <= 1 shows the marker.
        if (IsCompatible(MapManager.Instance.GetCaseType(caseToCheck))
            && Mathf.Abs(MapManager.Instance.GetCaseHeight(caseToCheck) - playerHeight) <= maxHeightDifference)
        {
            m_SelfGameObject.SetActive(true);
        }
        else
        {
            m_SelfGameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Checks if the case type is compatible with the Aim Case behaviour
    /// </summary>
    public bool IsCompatible(CaseType t)
    {
        switch (t)
        {
            case CaseType.NORMAL:
                return true;
            default:
                return false;
        }
    }
    #region UNetVersion
    private void UNetVersion() { }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    #endregion
}
