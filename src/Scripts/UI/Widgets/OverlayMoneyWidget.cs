/*
 * The money overlay's shake feedback. Each call plays the shake sound. It starts a ping-pong
 * x-offset tween only when the previous shake tween has finished. When the tween completes, it
 * opens the buy-orbs screen unless the caller asked to skip it.
 */
using UnityEngine;

public class OverlayMoneyWidget : Overlay 
{
	public static OverlayMoneyWidget Instance;

	public GameObject MoneyWidgetGO;

	/// <summary>
	/// Holds the LeanTween id of the running shake. isTweening checks this id so that shakes do not
	/// stack.
	/// </summary>
	private int tweenshake;
	public float ShakeDuration = 0.05f;

	void Awake()
	{
		Instance = this;
	}
	
	public void ShakeMoneyWidget()
	{
        // The default is to open the buy-orbs screen after the shake.
        ShakeMoneyWidget(false);
	}

    public void ShakeMoneyWidget(bool skipMoneyScreen)
    {
        SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
		if(!LeanTween.isTweening(tweenshake))
		{
			// The widget moves 5 units right over ShakeDuration and ping-pongs 3 times before the
			// completion callback runs.
			tweenshake = LeanTween.moveLocalX(MoneyWidgetGO, 
				MoneyWidgetGO.transform.localPosition.x + 5, 
				ShakeDuration)
				.setLoopPingPong(3).setOnComplete(delegate(object w)
				{
                    if(!skipMoneyScreen)  UIGameplayController.Instance.ShowScreen((int)PanelName.BuyOrbs);
				}).id;
		}
    }
}
