/*
 * Button that asks CharacterScoreManager.ValidateToken for the daily offer code, shows one of four
 * state objects (loading, available, collected, unavailable) and lets the player claim the offer.
 * CheckDailyRewardState either reuses a code saved in PlayerPrefs or requests one with
 * GetRewardCode as the callback. The code then flows into DisplayStateFromRealCode, which keeps it
 * in pendingCompleteCode. If the code is not yet consumed and maps to an unlockable item or a
 * positive orb amount, the converted code goes into pendingReward. CollectReward spends that
 * pending pair once, marks it consumed in UserCollection and shows the reward on the lottery
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_DailyOffer : MonoBehaviour {

    public GameObject LOADING;
    public GameObject AVAILABLE;
    public GameObject COLLECTED;
    public GameObject UNAVAILABLE;
    
    public AudioClip AvailableSound;
    public const string DailyOfferToken = "DAILYOFFER";

    string pendingCompleteCode = string.Empty;
    string pendingReward = string.Empty;

	void Start () {
        // With the saved code deleted here, the check below goes through ValidateToken instead of
        // reusing a stored code.
        PlayerPrefs.DeleteKey("pending_completeRewardCode");

        CheckDailyRewardState();
	}
    public void Action(){
        CollectReward();
    }

    public void CheckDailyRewardState(){
        if (PlayerPrefs.HasKey("pending_completeRewardCode")){
            Debug.Log("Displaying stored daily offer");
            DisplayStateFromRealCode(PlayerPrefs.GetString("pending_completeRewardCode"));
        } else {
            Debug.Log("Checking daily offer...");
            CharacterScoreManager.Instance.ValidateToken(DailyOfferToken.ToUpper(), 
                GetRewardCode);
            LOADING.SetActive(true);
            LOADING.transform.localScale = Vector3.zero;
            LeanTween.scale(LOADING, Vector3.one, 0.25f);
            AVAILABLE.SetActive(false);
            COLLECTED.SetActive(false);
            UNAVAILABLE.SetActive(false);
        }
    }
    public void GetRewardCode(CharacterScoreManager.ValidateTokenResult v){
        if (!string.IsNullOrEmpty(v.errorMessage)){
            Debug.Log("Token Error message : " + v.errorMessage + " reward : " + v.reward);
            DisplayStateFromRealCode(string.Empty);
        } else {
            // Saving the raw code lets a later CheckDailyRewardState call display it without a new
            // request.
            PlayerPrefs.SetString("pending_completeRewardCode", v.reward);
            DisplayStateFromRealCode(v.reward);
        }
    }

    public void DisplayStateFromRealCode(string r){
        LOADING.SetActive(false);
        AVAILABLE.SetActive(false);
        COLLECTED.SetActive(false);
        UNAVAILABLE.SetActive(false);
        LeanTween.scale(LOADING, Vector3.zero, 0.25f);
        Debug.Log("Got something : " + r);
        // An empty or null code, as passed on a token error, skips to the unavailable state at the
        // end.
        if (!string.IsNullOrEmpty(r)){
            pendingCompleteCode = r;
            if (UserCollection.Instance.HasDailyOfferBeenConsumed(r)){
                Debug.Log ("Already took this reward");
                UNAVAILABLE.SetActive(true);
                pendingReward = string.Empty;
            } else {
                // The raw code r is kept for the consumed check, while the converted code c is
                // used by the unlockable and orb tests and by the reward.
                string c = GameConstants.DailyOffer_GetRealCode(r);
                if (GameConstants.RewardCodeIsUnlockable(c)){
                    AVAILABLE.SetActive(true);
                    AVAILABLE.transform.localScale = Vector3.zero;

                    LeanTween.scale(AVAILABLE, Vector3.one, 0.25f);

                    pendingReward = c;
                    SoundManager.Instance.Play(AvailableSound);
                    return;
                } else if (GameConstants.GetRewardOrbAmount(c) > 0) {
                    AVAILABLE.SetActive(true);
                    AVAILABLE.transform.localScale = Vector3.zero;
                    LeanTween.scale(AVAILABLE, Vector3.one, 0.25f).setOnComplete((object x) =>
                        {
                            LeanTween.moveLocalX(AVAILABLE, 
                                AVAILABLE.transform.localPosition.x + 5f, 0.1f)
                                .setLoopPingPong(5);
                        });
                    pendingReward = c;
                    SoundManager.Instance.Play(AvailableSound);
                    return;
                } 
            }
        } 
        UNAVAILABLE.SetActive(true);
        pendingReward = string.Empty;
    }

    public void CollectReward(){
        // Refuses to claim when nothing is pending or when UserCollection already marks the code
        // consumed; in either case only the unavailable state is shown.
        if (string.IsNullOrEmpty(pendingReward) || UserCollection.Instance.HasDailyOfferBeenConsumed(pendingCompleteCode)){
            LOADING.SetActive(false);
            AVAILABLE.SetActive(false);
            COLLECTED.SetActive(false);
            UNAVAILABLE.SetActive(true);
            return;
        }
        // The code is marked consumed before the reward is granted, so HasDailyOfferBeenConsumed
        // blocks it on the next check.
        UserCollection.Instance.DailyOfferConsumed(pendingCompleteCode);
        if (GameConstants.RewardCodeIsUnlockable(pendingReward)){
            UIGameplayController.Instance.ShowScreen((int)PanelName.LotteryScreen);
            PanelLottery.Instance.ShowParchment(new Reward(new UnlockableInCollection(pendingReward)));
            UserCollection.Instance.AddItemToCollection(pendingReward);
            COLLECTED.SetActive(true);
        } else if (GameConstants.GetRewardOrbAmount(pendingReward) > 0) {
            UIGameplayController.Instance.ShowScreen((int)PanelName.LotteryScreen);
            PanelLottery.Instance.ShowParchment(new Reward(GameConstants.GetRewardOrbAmount(pendingReward)));
            COLLECTED.SetActive(true);
        }
        // AVAILABLE shrinks to zero and is deactivated when the tween completes.
        LeanTween.scale(AVAILABLE, Vector3.zero, 0.25f).setOnComplete((object w) => 
            {
                AVAILABLE.SetActive(false);
            });

        pendingReward = string.Empty;
        pendingCompleteCode = string.Empty;
        
        PlayerPrefs.DeleteKey("pending_reward");
        PlayerPrefs.DeleteKey("pending_completeRewardCode");
    }
}
