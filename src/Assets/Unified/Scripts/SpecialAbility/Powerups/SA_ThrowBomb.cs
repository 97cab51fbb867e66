/*
 * Targeted ability that spawns m_BombGameObject at the player and tweens it to the chosen case
 * over 0.25 s. When the tween completes, it calls Detonate on the bomb's Bomb component.
 */
using UnityEngine;

public class SA_ThrowBomb : TargetAbility
{
    public GameObject m_BombGameObject;

    public override void ValidateTargetAbility(int x, int y, int z)
    {
        DisableAimingMode();

        Debug.LogError("TRHWOING");

        Debug.LogError("THROWING BOMB AT " + x + " " + y + " " + z);
        GameObject bombGO = GameObject.Instantiate(m_BombGameObject, PlayerControl.Instance.transform.position, Quaternion.identity);

        Vector3 realWorldPos = GridElement.GetRealWorldPositionFromGridCase(x, y, z);
        // The y coordinate is replaced by the case height from MapManager, so the bomb lands at
        // that case's surface height.
        realWorldPos.y = MapManager.Instance.GetCaseHeight(x, y, z);

        LeanTween.move(bombGO, realWorldPos, 0.25f).setOnComplete(t =>
        {
            Debug.LogError("BOOM");
            bombGO.GetComponent<Bomb>().Detonate();
        });
    }
}
