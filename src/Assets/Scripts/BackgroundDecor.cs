/*
 * Gives a decoration a random vertical start offset within plus or minus HoverDistance, then loops
 * a ping-pong hover forever.
 */
using UnityEngine;

public class BackgroundDecor : MonoBehaviour
{
    public float HoverDistance;
    public float HoverDuration;
    public LeanTweenType HoverEase;

    void Awake()
    {
        float offet = Random.Range(-HoverDistance, HoverDistance);
        this.transform.localPosition += new Vector3(0, offet, 0);
        // A positive offset hovers a further HoverDistance upward; a zero or negative offset
        // hovers downward.
        if (offet > 0)
        {
            LeanTween.moveLocalY(this.gameObject, this.transform.localPosition.y + HoverDistance, HoverDuration).setLoopPingPong(-1).setEase(HoverEase);
        }
        else
        {
            LeanTween.moveLocalY(this.gameObject, this.transform.localPosition.y - HoverDistance, HoverDuration).setLoopPingPong(-1).setEase(HoverEase);
        }
    }
}
