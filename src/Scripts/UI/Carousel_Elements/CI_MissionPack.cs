/*
 * Carousel entry for a mission pack. Start assigns the pack's ids. DisplayPackInformations shows
 * either the unlocked view (name, keys earned out of total, level count) or the locked view (keys
 * still needed). Action opens the mission-select panel for an unlocked pack, or shakes the keys
 * widget when the pack is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CI_MissionPack : CarouselElement 
{
	[SerializeField]
    public MissionPack MissionPack;
	public GameObject m_UNLOCKED;
	public GameObject m_LOCKED;
	public Image Artwork;

	
	public Text PackName;
	public Text MedalCount;
	
	public Text MissionCount;
	public Text RemainingKeyCountToUnlockText;
	
	// Use this for initialization
	void Start () 
	{
        MissionPack.AttributeIds();
	}

	public void DisplayPackInformations()
	{
		Debug.Log("Displaying Pack information for : " + name + " with id : " + MissionPack.PackUniqueId);
		if(MissionPack != null)
		{
			Artwork.sprite = MissionPack.PackArtwork;

			if(MissionPack.IsUnlocked)
			{
				m_LOCKED.SetActive(false);
				m_UNLOCKED.SetActive(true);
				PackName.text = MissionPack.PackName;
				// Shown as earned over total, for example "7/15".
				MedalCount.text = MissionPack.GetTotalKeysEarned().ToString() + "/" + MissionPack.GetTotalKeys().ToString();
				
				MissionCount.text = MissionPack.MissionPaths.Count.ToString() + " LEVELS";
			}
			else
			{
				m_LOCKED.SetActive(true);
				m_UNLOCKED.SetActive(false);
				
				// The keys still needed are the pack threshold minus all keys collected across map
				// sections: with 20 required and 14 collected it shows 6.
				RemainingKeyCountToUnlockText.text = (MissionPack.KeysToUnlock - MapManager.Instance.m_CollectionOfSections.GetTotalKeys()).ToString();
			}
		}
		else
		{
			Debug.LogError("ERROR : Pack is null on this Carousel Element");
		}
	}
	
	public void Action()
	{
		
		if(MissionPack.IsUnlocked)
		{
			// The pack is assigned and its missions are built before the screen is shown, so the
			// panel opens already filled in.
			PanelMissionSelect.Instance.PackToDisplay = MissionPack;
			PanelMissionSelect.Instance.DisplayPackInformationsAndMissions();
			UIGameplayController.Instance.ShowScreen((int)PanelName.MissionSelect);
		}
		else
		{

			// A locked pack gives only shake feedback and does not navigate anywhere.
			PanelMissionPackSelect.Instance.m_KeysWidget.Shake();
		}
	}
}
