/*
 * Base panel component that holds per-panel inspector settings: two money-widget flags and an
 * optional swipe-in sound.
 */
using UnityEngine;

public class Panel : MonoBehaviour 
{
	public bool ShowMoneyWidget = false;

	public bool OffsetMoneyWidget = false;

	public AudioClip OverrideSwipeInSound;
}
