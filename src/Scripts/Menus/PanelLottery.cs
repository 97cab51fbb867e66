/*
 * Runs the lottery screen: buying a parchment, breaking it, and revealing its reward.
 * TryBuyParchment checks the pool and the player's money, charges the price, shrinks the buttons
 * and starts the parchment animation. ShowParchment does the same for a preset reward without
 * charging. isBuying blocks new purchases and the back button until RewardHasBeenGiven clears it.
 * GetReward uses ForceReward once if it is set, and otherwise draws a random reward. OpenReward
 * then shows either the costume panel, adding the item to the collection, or the money panel,
 * paying out one orb at a time over three seconds. HideReward resets the panels and shows Buy or
 * Sold Out based on the remaining pool, but only when no forced reward is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelLottery : Panel {
	public static PanelLottery Instance;
	
	public PanelMoneyReward moneyPanel;
	public PanelCostumeReward costumePanel;
	public AudioClip BuySound;
	
	public GameObject BuyButtonGO;
	public GameObject BackButtonGO;
	public GameObject SoldOutGO;
	
	public Text m_PriceText;
	
	
	private Reward reward;
	
	public Reward ForceReward;

	private float lastOrbFXTime;
	
	private bool isBuying;
	
	// Use this for initialization
	private void Awake () 
	{
		Instance = this;
		
		// The price label is set once at start from the constant.
		m_PriceText.text = GameConstants.ParchmentPrice.ToString();
	}
	
	// Use this for initialization
	private void Start () 
	{
		HideReward();
	}
	
	public void GetReward()
	{
		// A forced reward with neither an unlockable nor money counts as no forced reward. A real
		// one is used once and then cleared.
		if(ForceReward == null || (ForceReward.unlockable == null && ForceReward.money == 0)){
			reward = LotteryManager.Instance.GetRandomReward();
		}else{
			reward = ForceReward;
			ForceReward = null;
		}
		OpenReward(reward);
	}
	
	public void HideReward()
	{
		// Refreshes the pool so that RewardCount reflects any unlocks made since the last refresh.
		LotteryManager.Instance.InitRewardList();
		HideMoneyPanel();
		HideCostumePanel();
		ParchmentAnimation.Instance.HideParchment();
		
		if(ForceReward == null || (ForceReward.money == 0 && ForceReward.unlockable == null)){
			if(LotteryManager.Instance.RewardCount > 0){
				BuyButtonGO.SetActive(true);
				// The button starts at zero scale and tweens up to full size over a quarter
				// second.
				BuyButtonGO.transform.localScale = Vector3.zero;
				SoldOutGO.SetActive(false);
				LeanTween.scale(BuyButtonGO, Vector3.one, 0.25f);
			}else{
				BuyButtonGO.SetActive(false);
				SoldOutGO.SetActive(true);
				SoldOutGO.transform.localScale = Vector3.zero;
				LeanTween.scale(SoldOutGO, Vector3.one, 0.25f);
			}
		}
	}
	
	public void OpenReward(Reward reward)
	{
		if(reward.unlockable != null)
		{
			HideMoneyPanel();
			ShowCostumePanel();

			string itemId = reward.unlockable.unlockableUniqueId;


			// Colour ids contain "colorScheme". The costume id is the text before the first
			// underscore, so "abc_colorScheme_1" gives "abc".
			if(itemId.Contains("colorScheme"))//if this is a new color for an existing costume
			{
				string costumeId = itemId.Split('_')[0];
				Debug.LogWarning("Costume Color : "+costumeId);
				costumePanel.ShowCostume(costumeId, itemId);

				SetCostumeName("New color for:\n"+costumeId);
			}
			else//if this is a new costume
			{
				string costumeId = itemId;

				costumePanel.ShowCostume(costumeId, itemId);

				SetCostumeName(costumeId);
			}

			// The item goes into the collection as soon as it is revealed.
			UserCollection.Instance.AddItemToCollection(itemId);
			
		}
		else if (reward.money != 0)
		{
			HideCostumePanel();
			ShowMoneyPanel();
			SetMoneyAmount(reward.money);

			// Spreads the payout over three seconds. For example, money 6 gives increment 0.5 and
			// OrbFX calls at 0.5, 1.0, and so on up to 3.0 seconds, adding 6 in total.
			float increment = 3.0f / reward.money;

			OrbRewardWidget.Instance.DisplayOrbReward(reward.money);
			for (int i = 0; i < reward.money;++i )
			{
				Invoke("OrbFX", increment * (i + 1));
			}
			FXManager.Instance.ShowOrbBonus(reward.money, 3.0f);
		}
	}
	
	private void OrbFX()
	{
		lastOrbFXTime = Time.time;

		// Each scheduled call adds and saves exactly one unit.
		UserCollection.Instance.AddMoney(1);
		UserCollection.Instance.Save();
	}
	
	public void ShowMoneyPanel()
	{
		moneyPanel.Show();
	}
	
	public void HideMoneyPanel()
	{
		moneyPanel.Hide();
	}
	
	public void SetMoneyAmount(int amount)
	{
		moneyPanel.SetMoneyAmount(amount);
	}
	
	public void ShowCostumePanel()
	{
		costumePanel.Show();
	}
	
	public void HideCostumePanel()
	{
		costumePanel.Hide();
	}
	
	public void SetCostumeName(string name)
	{
		costumePanel.SetCostumeName(name);
	}
	
	public void TryBuyParchment()
	{
		if(isBuying)
			return;

		// With an empty pool, no money is checked or taken.
		if(LotteryManager.Instance.RewardCount == 0){
			FXManager.Instance.PlayFeedbackText("NO MORE COSTUME AVAILABLE");
		}else{
			if(UserCollection.Instance.CurrentMoney >= GameConstants.ParchmentPrice){
				
				isBuying = true;
				SoundManager.Instance.Play(BuySound);
				LeanTween.scale(BuyButtonGO, Vector3.zero, 0.25f);
				LeanTween.scale(BackButtonGO, Vector3.zero, 0.25f);
				
				// The price is only taken once the balance has been checked against it.
				bool removed = UserCollection.Instance.RemoveMoney(GameConstants.ParchmentPrice, "buy_parchment");
				
				if(removed){
					// The parchment animation is given a random int from 4 to 9, since the upper
					// bound is exclusive.
					ParchmentAnimation.Instance.ShowNewParchment(Random.Range(4,10));
                    if(GoogleAnalyticsV3.instance != null)
                        GoogleAnalyticsV3.instance.LogEvent ("Orb Flow", "Bought Parchment", string.Empty, (long)UserCollection.Instance.CurrentMoney);

                    UnityEngine.Analytics.Analytics.CustomEvent("Bought Parchment", new Dictionary<string, object>(){
                        {"CurrentMoney", UserCollection.Instance.CurrentMoney}
                    });
				}
			}else{
				OverlayMoneyWidget.Instance.ShakeMoneyWidget();
			}
		}
	}

	public void ShowParchment(Reward r)
	{
		// Stores the preset reward so that the next GetReward uses it instead of drawing a random
		// one.
		ForceReward = r;
		isBuying = true;
		SoundManager.Instance.Play(BuySound);
		// Running tweens are cancelled first so that a pop-in started by HideReward does not fight
		// the shrink.
		LeanTween.cancel(SoldOutGO);
		LeanTween.scale(SoldOutGO, Vector3.zero, 0.25f);
		LeanTween.cancel(BuyButtonGO);
		LeanTween.scale(BuyButtonGO, Vector3.zero, 0.25f);
		LeanTween.cancel(BackButtonGO);
		LeanTween.scale(BackButtonGO, Vector3.zero, 0.25f);
		ParchmentAnimation.Instance.ShowNewParchment(Random.Range(4,10));
	}

	
	public void TryBreakParchment()
	{
		// Breaking only works while a parchment purchase is in progress.
		if(isBuying){
			ParchmentAnimation.Instance.TryBreak();
		}
	}
	
	public void RewardHasBeenGiven()
	{
		// Clears the purchase lock and brings the back button back.
		isBuying = false;
		LeanTween.scale(BackButtonGO, Vector3.one, 0.25f);
	}
	
	public void BackButton()
	{
		// Going back is blocked while a parchment is open.
		if(isBuying)
			return;
		
		UIGameplayController.Instance.ShowPreviousScreen();
	}
}
