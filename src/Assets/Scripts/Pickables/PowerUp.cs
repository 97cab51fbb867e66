/*
 * Base class for map power-ups. On Start it sets its y to the case height and bobs 2 units up and
 * down. When the player touches it, it hands itself to its placeholder's pickup animation and
 * disables its collider. Subclasses override Type, IsReadyNow and TriggerPowerUp.
 */
using System;
using UnityEngine;

public class PowerUp : Snappable 
{
	public PowerUpPlaceHolder Appearance;

	protected BoxCollider coll; 
	public int Duration;

	public virtual bool IsReadyNow 
	{
		get
		{
			return true;
		}
	}

	// Use this for initialization
	void Start () 
	{
		transform.position = new Vector3( transform.position.x, MapManager.Instance.GetCaseHeight (CurrentGridCase), transform.position.z );
		LeanTween.moveLocalY (gameObject, gameObject.transform.position.y + 2, 1).setLoopPingPong (0);
		
		coll = GetComponent<BoxCollider> ();
	}

	public virtual PowerUpType Type 
	{
		get
		{
			return PowerUpType.PU_UNDEFINED;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) 
		{
			Appearance.TriggerPickUp (this);
			coll.enabled = false;
		}
	}

	public virtual void TriggerPowerUp()
	{
		Debug.LogError("You must override this");
	}
}
