/*
 * Invests a fixed Amount of orbs into one long-run bonus and shows that bonus's current reward.
 * When the wallet holds less than Amount, it shakes the money widget instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_InvestOrbs : MonoBehaviour {

    public Text m_RewardText;
    public LongRunBonusType BonusType;
    public int Amount;

	// Use this for initialization
	void Start () {
        UpdateReward();
	}

    public void TryInvest(){
        if (UserCollection.Instance.CurrentMoney >= Amount){
            LongRunManager.AddToInvestedAmount(BonusType, Amount);
            UpdateReward();
        } else {
            OverlayMoneyWidget.Instance.ShakeMoneyWidget();
        }
    }

    void UpdateReward(){
        m_RewardText.text = LongRunManager.Instance.GetCurrentRewardFromType(BonusType).ToString();
    }
}
