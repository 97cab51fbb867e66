/*
 * Targeted ability that moves the player to the chosen grid case. It passes the offset from the
 * player's current case to TryTeleportToCaseRelative.
 */
using UnityEngine;

public class SA_Teleport : TargetAbility
{
    public override void ValidateTargetAbility(int x, int y, int z)
    {
        DisableAimingMode();
        Vector3 realWorldPos = GridElement.GetRealWorldPositionFromGridCase(x, y, z);
        PlayerControl.Instance.TryTeleportToCaseRelative(new Vector3(x, y, z) - PlayerControl.Instance.CurrentGridCase);
    }
}
