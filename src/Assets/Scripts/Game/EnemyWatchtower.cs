/*
 * A stationary enemy whose head turns every frame to face the detection case object, and which can
 * only be killed by a forced kill.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyWatchtower : Enemy
{
    public GameObject m_rotationTargetGO;
    public GameObject head;
    public GameObject detectionCase;

    public override bool IsCaseCompatible(CaseType _caseType)
    {
        //this enemy is fixed it doesn't move
        return true;
    }

    void Update()
    {
        head.transform.LookAt(detectionCase.transform.position);
    }

    /// <summary>
    /// A forced kill plays smoke at the rotation target, hides it, and then lets Enemy finish the
    /// kill. An unforced kill changes nothing and returns false.
    /// </summary>
    public override bool TryKill(bool forceKill)
    {
        if (forceKill)
        {
            FXManager.Instance.PlaySmoleParticles(m_rotationTargetGO.transform.position);
            m_rotationTargetGO.SetActive(false);
            return base.TryKill(forceKill);
        }
        return false;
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
