/*
 * Activates the Android object and hides the iOS object on Awake.
 */
using UnityEngine;

public class PlatformExclusiveSwitch : MonoBehaviour 
{
	public GameObject AndroidGO;
	public GameObject iOSGO;

	void Awake()
	{
		AndroidGO.SetActive (true);
		iOSGO.SetActive (false);
	}
}
