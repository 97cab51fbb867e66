/*
 * Moves its object back and forth forever between its starting position and that position plus
 * Offset, in local or world space depending on MoveLocal.
 */
using UnityEngine;

public class LT_LoopPingPong : MonoBehaviour
{
    public Vector3 Offset;
    public LeanTweenType EaseType;
    public bool MoveLocal = true;
    public float Duration = 1;

    int ltid = -1;

    // Use this for initialization
    void Start()
    {
        if (MoveLocal)
        {
            // The target is fixed from the position at Start; a loop count of -1 repeats without
            // end.
            ltid = LeanTween.moveLocal(this.gameObject, (this.transform.localPosition + Offset), Duration)
            .setLoopPingPong(-1).setEase(EaseType).id;
        }
        else
        {
            ltid = LeanTween.move(this.gameObject, (this.transform.position + Offset), Duration)
            .setLoopPingPong(-1).setEase(EaseType).id;
        }
    }
}
