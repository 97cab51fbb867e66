/*
 * Rotates its object back and forth forever between its starting rotation and the angles in
 * Angles, in local or world space depending on MoveLocal.
 */
using UnityEngine;

public class LT_RotatePingPong : MonoBehaviour
{
    public Vector3 Angles;
    public LeanTweenType EaseType;
    public bool MoveLocal = true;
    public float Duration = 1;

    // Use this for initialization
    void Start()
    {
        if (MoveLocal)
        {
            // Angles is the target rotation itself, not an amount added to the current rotation.
            LeanTween.rotateLocal(this.gameObject, Angles, Duration).setLoopPingPong(-1).setEase(EaseType);
        }
        else
        {
            LeanTween.rotate(this.gameObject, Angles, Duration).setLoopPingPong(-1).setEase(EaseType);
        }
    }
}
