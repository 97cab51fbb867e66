using UnityEngine;

public class LT_Idle : MonoBehaviour
{
    int ltIdleAnim = -1;

    void Start()
    {
        StartIdle();
    }
    /// <summary>
    /// Initiate the idle
    /// in a looped manner with a randomized
    /// timing with a call to IdleAnim()
    /// </summary>
    public void StartIdle()
    {
        // Delay and repeat rate are randomised once per call, so instances breathe out of step.
        InvokeRepeating("IdleAnim", Random.Range(.1f, 2f), Random.Range(2f, 3f));
    }
    /// <summary>
    /// Performs a small squash and stretch
    /// breathing animation.
    /// </summary>
    public void IdleAnim()
    {
        // Cancels the previous tween so two breaths never drive scale Y at once.
        if (this.ltIdleAnim != -1)
        {
            LeanTween.cancel(this.ltIdleAnim);
        }
        // A breath takes 1s down plus 1s up, fitting within the shortest 2s repeat rate.
        this.ltIdleAnim = LeanTween.scaleY(this.gameObject, .95f, 1f).setEase(LeanTweenType.easeInCirc).setOnComplete(delegate (object w)
        {
            this.ltIdleAnim = LeanTween.scaleY(this.gameObject, 1f, 1f).setEase(LeanTweenType.easeInCirc).id;
        }).id;
    }

}
