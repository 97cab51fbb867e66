/*
 * Costume selection and gift-code panel. A carousel of CarouselCharacterCostume entries drives one
 * button whose label and action follow the same three cases: unlocked means Equip, BlockIAP means
 * Get through a URL, and anything else is bought through the store. Equipping swaps the player's
 * active costume object and saves its ItemUniqueId in PlayerPrefs, and UseLastCostume restores
 * that choice at Start. Start also subscribes UpdateLocks to UserCollection.OnCollectionUpdate,
 * and OnDestroy removes it. Code redemption is asynchronous: TryUnlockCode stores the code and
 * calls ValidateToken, and codeResult later grants the reward and marks the stored code as used.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Analytics;

public class PanelCharacterSelect : Panel 
{
	public static PanelCharacterSelect Instance;
	public Carousel CharacterCarousel;
    public CarouselColorPalette palette;
	
	public GameObject m_LockedElementTextGO;
	
	public List<GameObject> CharacterSelection 				= new List<GameObject>();
	public List<CarouselCharacterCostume> CostumesInUI 		= new List<CarouselCharacterCostume>();
	
	public RectTransform m_CharacterModelViewer;
	public Text m_BuyEquipButton;

	private int locktween = -1;

	public GameObject NEW_TagGO;
	
	void Awake()
	{
		Instance = this;
		// The NEW tag starts hidden and is only turned on by UpdateUI for a new costume.
		NEW_TagGO.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		ShowCharacterSelection();
		// The locked-element text is left active but scaled to zero, so it is invisible while its
		// object stays enabled.
		m_LockedElementTextGO.SetActive(true);
		m_LockedElementTextGO.transform.localScale = Vector3.zero;

		// Restoring the saved costume is skipped in multiplayer debug mode.
		if(!GameConstants.MULTIPLAYER_DEBUG) {
			UseLastCostume();
		}

		// The handler is removed in OnDestroy, so the static event does not keep calling a
		// destroyed panel.
		UserCollection.OnCollectionUpdate += UpdateLocks;
	}

	void OnDestroy()
	{
		UserCollection.OnCollectionUpdate -= UpdateLocks;
	}

	/// <summary>
	/// Every costume entry refreshes its lock state first, so UpdateUI then reads current
	/// IsUnlocked values.
	/// </summary>
	public void UpdateLocks()
	{
		foreach(var v in CostumesInUI)
		{
			v.UpdateLock();
		}

		UpdateUI();
	}

	public void ShowCharacterSelection()
	{
		CharacterCarousel.SetCarouselState(true);
		
		foreach(GameObject CharacterButton in CharacterSelection)
		{
			CharacterButton.SetActive(true);
			// Each button scales up to full size over the controller's animation duration.
			LeanTween.scale(CharacterButton, Vector3.one, UIGameplayController.Instance.AnimationDuration);
		}
		
		UpdateUI();
	}

	public void UpdateUI()
	{
		// costume is null when the selected element has no CarouselCharacterCostume; in that case
		// the button is left unchanged and the NEW tag is hidden.
		CarouselCharacterCostume costume = CharacterCarousel.GetCurrentSelectedElement().gameObject.GetComponent<CarouselCharacterCostume>();
		
		// Unlocked is tested first, so an owned costume shows Equip even if it also has BlockIAP
		// set.
		if(costume != null && costume.linkedCostume.IsUnlocked)
		{
			m_BuyEquipButton.transform.parent.gameObject.SetActive(true);
			m_BuyEquipButton.text = LanguageManager.LocalizedText_Equip;
		}
		else if(costume != null && costume.linkedCostume.BlockIAP)
		{
			m_BuyEquipButton.transform.parent.gameObject.SetActive(true);
			m_BuyEquipButton.text = LanguageManager.LocalizedText_Get;
		}
		else if(costume != null)
		{
			m_BuyEquipButton.transform.parent.gameObject.SetActive(true);
			// An empty localized price, for example when the store has no price for this id, falls
			// back to the generic Buy text.
			string price = StoreManager.Instance.GetProductLocalizedPrice(costume.linkedCostume.ItemRealId);
			
			if(string.IsNullOrEmpty(price))
			{
				m_BuyEquipButton.text = LanguageManager.LocalizedText_Buy;
			}
			else
			{
				m_BuyEquipButton.text = price;
			}
			
		}

		if(costume != null && costume.linkedCostume.CostumeIsNew)
		{
			NEW_TagGO.SetActive(true);
		}
		else
		{
			NEW_TagGO.SetActive(false);
		}
	}

	/// <summary>
	/// The branches mirror UpdateUI in the same order, so the action always matches the label the
	/// player saw.
	/// </summary>
	public void TryValidateCharacterSelection()
	{
		// IF IS UNLOCKED CONFIRM SELECTION
		// ELSE CHECK IS BUYABLE
		
		CarouselCharacterCostume costume = CharacterCarousel.GetCurrentSelectedElement().gameObject.GetComponent<CarouselCharacterCostume>();
		
		if(costume != null && costume.linkedCostume.IsUnlocked)
		{
			// ChangeModel reads the carousel selection again and saves it as the last costume.
			ChangeModel();

			if(GoogleAnalyticsV3.instance != null)
			{
				GoogleAnalyticsV3.instance.LogEvent("Costume", "Equip Costume", costume.linkedCostume.ItemRealId, 1);
			}

			Analytics.CustomEvent("Equip Costume", new Dictionary<string, object>{
				{ "CostumeID", costume.linkedCostume.ItemRealId},
				{ "CurrentMoney", UserCollection.Instance.CurrentMoney}
			});
			
			UIGameplayController.Instance.ShowPreviousScreen();
		}
		else if(costume != null && costume.linkedCostume.BlockIAP)
		{
			// A BlockIAP costume is never granted here: only its URL is opened and a feedback text
			// is shown.
			Application.OpenURL(costume.linkedCostume.GetURL);

			if(GoogleAnalyticsV3.instance != null)
			{
				GoogleAnalyticsV3.instance.LogEvent("Costume", "Click Get Costume", costume.linkedCostume.ItemRealId, 1);
			}

			Analytics.CustomEvent("Click Get Costume", new Dictionary<string, object>{
				{ "CostumeID", costume.linkedCostume.ItemRealId},
				{ "CurrentMoney", UserCollection.Instance.CurrentMoney}
			});
			
			FXManager.Instance.PlayFeedbackText("Can't be bought");
		}
		else if(costume != null)
		{
			
			if(GoogleAnalyticsV3.instance != null)
			{
				GoogleAnalyticsV3.instance.LogEvent("Costume", "Click Buy Costume", costume.linkedCostume.ItemRealId, 1);
			}

			Analytics.CustomEvent("Click Buy Costume", new Dictionary<string, object>{
				{ "CostumeID", costume.linkedCostume.ItemRealId},
				{ "CurrentMoney", UserCollection.Instance.CurrentMoney}
			});
			
			// This branch starts a store purchase by ItemRealId and does not call ChangeModel, so
			// nothing is equipped at this point.
			StoreManager.Instance.BuyNonConsumable(costume.linkedCostume.ItemRealId);
		}
	}

	public void UseLastCostume()
	{
		if(PlayerPrefs.HasKey("lastCostumeUsedId"))
		{
			// The saved value is an ItemUniqueId written by ChangeModel.
			string _ItemId = PlayerPrefs.GetString("lastCostumeUsedId", "Shino");

			// The first costume whose ItemUniqueId matches is equipped, and the method returns.
			// With no match, the current costume stays as it is.
			for(int i=0;i<CostumesInUI.Count;i++)
			{
				if(CostumesInUI[i] != null && string.Equals(_ItemId, CostumesInUI[i].linkedCostume.ItemUniqueId))
				{
					// The old costume object is deactivated before the swap so that only one
					// costume object is active.
					PlayerControl.Instance.m_Costume.gameObject.SetActive(false);
					
					PlayerControl.Instance.m_Costume = CostumesInUI[i].linkedCostume;
					PlayerControl.Instance.m_Costume.gameObject.SetActive(true);
					return;
				}
			}
		}
	}
	
	public void ChangeModel()
	{
		// Smoke particles appear at the player position, raised by half a grid case's height.
		FXManager.Instance.PlaySmoleParticles(PlayerControl.Instance.transform.position + new Vector3(0,GridElement.CaseScale.y/2,0));

		PlayerControl.Instance.m_Costume.gameObject.SetActive(false);

		CarouselCharacterCostume costume = CharacterCarousel.GetCurrentSelectedElement().gameObject.GetComponent<CarouselCharacterCostume>();
		
		if(costume != null)
		{
			PlayerControl.Instance.m_Costume = costume.linkedCostume;
			PlayerControl.Instance.m_Costume.gameObject.SetActive(true);
			// The ItemUniqueId is saved, which is the key UseLastCostume matches on, not the
			// ItemRealId used for the store and analytics.
			PlayerPrefs.SetString("lastCostumeUsedId", costume.linkedCostume.ItemUniqueId);
		}
	}
	
	public void ChangeColor(int colorIndex)
	{
		ChangeModel();
	}
	
	public void HideCharacterSelection()
	{
		CharacterCarousel.SetCarouselState(false);
		
		foreach(GameObject CharacterButton in CharacterSelection)
		{
			// Each button shrinks to zero over 0.5 seconds and is deactivated in the tween's
			// completion callback.
			LeanTween.scale(CharacterButton, Vector3.zero, 0.5f).setOnComplete(delegate(object x)
			                                                                   {
				CharacterButton.SetActive(false);
			}
			);
		}
	}

	public void TryUnlockCode(string code)
	{
		// The code is kept so that the asynchronous codeResult can mark this exact code as used.
		lastUsedCode = code;

		// An already used code gives the error shake. The field shows "Error" and is disabled
		// until the shake tween completes.
		if(UserCollection.Instance.HasCodeBeenUsed(code))
		{
			SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
			m_UseACodeField.text = "Error";
			m_UseACodeField.interactable = false;
			if(!LeanTween.isTweening(m_UseACodeField.gameObject))
			{
				LeanTween.moveLocalX(m_UseACodeField.gameObject, 
				                     m_UseACodeField.transform.localPosition.x + 5, 
				                     0.05f)
					.setLoopPingPong(3)
						.setOnComplete(delegate(object w)
				               {
					m_UseACodeField.text = "Use a Code";
					m_UseACodeField.interactable = true;
				}
				);
			}
		}
		else
		{
			// The code is uppercased before validation. The field is locked to "Loading..." until
			// codeResult restores it.
			CharacterScoreManager.Instance.ValidateToken(code.ToUpper(), codeResult);
			m_UseACodeField.text = "Loading...";
			m_UseACodeField.interactable = false;
		}
	}

	string lastUsedCode;

	public InputField m_UseACodeField;

	/// <summary>
	/// Called by ValidateToken. The error message is only logged; what the panel does depends on
	/// whether reward is empty.
	/// </summary>
	public void codeResult(CharacterScoreManager.ValidateTokenResult v)
	{

		Debug.LogError("CALLBACK");
		if(!string.IsNullOrEmpty( v.errorMessage) )
		{
			Debug.Log("Token Error message : " + v.errorMessage + " reward : " + v.reward);
		}
		
		if(!string.IsNullOrEmpty(v.reward))
		{
			// The field is restored first, and the error branch below overwrites it.
			m_UseACodeField.text = "Use a code";
			m_UseACodeField.interactable = true;
			// An unlockable reward shows the lottery parchment, adds the item, marks the code used
			// and reports 100 achievement progress.
			if(GameConstants.RewardCodeIsUnlockable(v.reward))
			{
				UIGameplayController.Instance.ShowScreen((int)PanelName.LotteryScreen);
				PanelLottery.Instance.ShowParchment(new Reward(new UnlockableInCollection(v.reward)));
				UserCollection.Instance.AddItemToCollection(v.reward);
				UserCollection.Instance.CodeHasBeenUsed(lastUsedCode);

				Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, null);
			}
			else if(GameConstants.GetRewardOrbAmount(v.reward) > 0)
			{
				// An orb reward only shows the parchment with the amount and marks the code used;
				// this branch adds nothing to UserCollection itself.
				UIGameplayController.Instance.ShowScreen((int)PanelName.LotteryScreen);
				PanelLottery.Instance.ShowParchment(new Reward(GameConstants.GetRewardOrbAmount(v.reward)));
				UserCollection.Instance.CodeHasBeenUsed(lastUsedCode);
			}
			else
			{
				// A reward that is neither unlockable nor orbs leaves the code unmarked, so it is
				// not recorded as used.
				SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
				m_UseACodeField.text = "Error";
				if(!LeanTween.isTweening(m_UseACodeField.gameObject))
				{
					LeanTween.moveLocalX(m_UseACodeField.gameObject, 
					                     m_UseACodeField.transform.localPosition.x + 5, 
					                     0.05f)
						.setLoopPingPong(3)
							.setOnComplete(delegate(object w)
					               {
						m_UseACodeField.text = "Use a Code";
						m_UseACodeField.interactable = true;
					}
					);
				}
			}
		}
		else{
			// An empty reward means validation failed, so the same error shake is played.
			SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
			m_UseACodeField.text = "Error";
			if(!LeanTween.isTweening(m_UseACodeField.gameObject))
			{
				LeanTween.moveLocalX(m_UseACodeField.gameObject, 
				                     m_UseACodeField.transform.localPosition.x + 5, 
				                     0.05f)
					.setLoopPingPong(3)
						.setOnComplete(delegate(object w)
				               {
					m_UseACodeField.text = "Use a Code";
					m_UseACodeField.interactable = true;
				}
				);
			}
		}
	}
}
