/*
 * Shop button that sells a jump ahead to the MEDIUM, HARD or EXTREME section. Start locks HARD and
 * EXTREME until a PlayerPrefs flag records that the player reached them, hiding the price and
 * showing the lock object. A purchase deducts money, disables player control and returns to the
 * previous screen with teleportInit as its callback. teleportInit plays the start effects, and
 * half a second later a per-difficulty method swaps the theme, spawns sections, sets the score,
 * moves the player to the matching end point and snaps the camera. Last, ending re-enables control
 * and asks MapManager to clear the sections before the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class Button_BuyTeleport : MonoBehaviour {

    public Text m_PriceText;
	public GameObject LockedGO;
	public SectionType TeleportToSectionType;
    public int Price;
	
	/// <summary>
	/// Stays false for MEDIUM, which Start never locks.
	/// </summary>
	bool locked = false;
	
	// Use this for initialization
	void Start () {
		
		if (TeleportToSectionType == SectionType.HARD){
			if (PlayerPrefs.GetInt("Reached_Hard", 0) == 0){
				locked = true;
				LockedGO.SetActive(true);
				m_PriceText.gameObject.SetActive(false);
			} else {
				locked = false;
				LockedGO.SetActive(false);
				m_PriceText.gameObject.SetActive(true);
			}
		}else if (TeleportToSectionType == SectionType.EXTREME){
			
			if (PlayerPrefs.GetInt("Reached_Extreme", 0) == 0){
				locked = true;
				LockedGO.SetActive(true);
				m_PriceText.gameObject.SetActive(false);
			} else {
				locked = false;

				LockedGO.SetActive(false);
				m_PriceText.gameObject.SetActive(true);
			}
		}
		
        m_PriceText.text = Price.ToString();
	}
    public void TryBuyPowerUp(){
        // A locked teleport falls through to the else branch, which passes locked to the money
        // widget shake even when the money would suffice.
        if (!locked && UserCollection.Instance.CurrentMoney >= Price){
			bool goodtype = true;
			switch (TeleportToSectionType){
				case SectionType.MEDIUM:	
					break;
				case SectionType.HARD:	
					break;
				case SectionType.EXTREME:	
					break;
				default:
					Debug.LogError("ERROR WITH TYPE OF TELEPORT");
					goodtype = false;
					break;
			}
			if (goodtype){
				UserCollection.Instance.RemoveMoney(Price, "bought_teleport");
				TriggerTeleport();
				
				EventManager.Instance.FireEvent(EventType.UI_BOUGHT_TELEPORT, 
                    new System.Collections.Hashtable(){
                        {"toDifficulty", TeleportToSectionType},
						{"price", Price}
                    });

                if (GoogleAnalyticsV3.instance != null){
                    GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Bought Teleport", TeleportToSectionType.ToString(), Price);
                }
                Analytics.CustomEvent(
                    "Bought Teleport", 
                    new System.Collections.Generic.Dictionary<string, object>(){
                        {"Type", TeleportToSectionType},
                        {"Price", Price}
                    }
                );
			}
        }
		else {
            OverlayMoneyWidget.Instance.ShakeMoneyWidget(locked);
        }
    }
	
	public void TriggerTeleport(){

		PlayerControl.Instance.enabled = false;
		UIGameplayController.Instance.ShowPreviousScreen(teleportInit);
	}

	public void teleportInit(){
		
		SoundManager.Instance.Play(SoundManager.Instance.TeleportSound);
		FXManager.Instance.PlayTeleportStartParticles(PlayerControl.Instance.transform.position);
		if (TeleportToSectionType == SectionType.MEDIUM){
			// Invoke looks methods up by name, so renaming the teleportplayer methods breaks this
			// without a compile error; the 0.5 s delay separates the start particles from the
			// move.
			Invoke("teleportplayerMEDIUM", 0.5F);
		} else if (TeleportToSectionType == SectionType.HARD){
			Invoke("teleportplayerHARD", 0.5F);
		} else {
			Invoke("teleportplayerEXTREME", 0.5F);
		}	
	}
	
	public void teleportplayerMEDIUM(){
		ThemeManager.Instance.ShowThemeInstantly(0);
		MapManager.Instance.SpawnMultipleSections();
		
		// Passing the target minus CurrentScore brings an additive score to exactly 10 points per
		// easy section: with SectionCountEASY at 20 and a score of 35, 200 - 35 = 165 is added,
		// which gives 200.
		GameManager.Instance.AddScore((GameConstants.SectionCountEASY * 10) - 
			GameManager.Instance.CurrentScore);
		
		PlayerControl.Instance.transform.position = TeleportEndPoint.InstanceMEDIUM.transform.position;
        // Called right after the position is written directly, so the cached grid cell matches the
        // new position.
        PlayerControl.Instance.CacheCurrentGridCase();
        
		FollowGameObject.Instance.SetTargetInstantly(PlayerControl.Instance.transform.position);
		ending();
	}
    public void teleportplayerHARD(){
		ThemeManager.Instance.ShowThemeInstantly(1);
		MapManager.Instance.SpawnMultipleSections();
		
		// Same pattern as MEDIUM, with a target of 10 points per easy and medium section combined.
		GameManager.Instance.AddScore((GameConstants.SectionCountEASY * 10) + 
			(GameConstants.SectionCountMEDIUM * 10) - 
			GameManager.Instance.CurrentScore);
			
		PlayerControl.Instance.transform.position = TeleportEndPoint.InstanceHARD.transform.position;
        PlayerControl.Instance.CacheCurrentGridCase();
        
		FollowGameObject.Instance.SetTargetInstantly(PlayerControl.Instance.transform.position);
		ending();
	}
	
	public void teleportplayerEXTREME(){
		ThemeManager.Instance.ShowThemeInstantly(2);
		MapManager.Instance.SpawnMultipleSections();
		
		GameManager.Instance.AddScore((GameConstants.SectionCountEASY * 10) + 
			(GameConstants.SectionCountMEDIUM * 10) + 
			(GameConstants.SectionCountHARD * 10) 
			- GameManager.Instance.CurrentScore);
		
		PlayerControl.Instance.transform.position = TeleportEndPoint.InstanceEXTREME.transform.position;
        PlayerControl.Instance.CacheCurrentGridCase();
        
		FollowGameObject.Instance.SetTargetInstantly(PlayerControl.Instance.transform.position);
		ending();
	}
	
	public void ending(){
		// A zero relative move is requested at the new position before control is re-enabled.
		PlayerControl.Instance.TryMoveToCaseRelative(Vector3.zero);
		PlayerControl.Instance.enabled = true;
		
		MapManager.Instance.ClearSectionsBeforePlayer();
		FXManager.Instance.PlayTeleportEndParticles(PlayerControl.Instance.transform.position);
	}
}
