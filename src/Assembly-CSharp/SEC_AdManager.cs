/*
 * Plays rewarded video ads and grants the matching reward, trying Unity Ads first and a VidCoin
 * placement as fallback. Each Show method records the pending Reward, and GiveReward runs when an
 * ad reports a finished or validated view. GiveReward doesn't invoke callers' Actions itself; it
 * moves them into the m_thread fields, and Update invokes and clears them on the next frame.
 * VidCoin availability is cached in flags that OnCampaignsUpdate refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Advertisements;

public class SEC_AdManager : MonoBehaviour {

	public static SEC_AdManager Instance;

    private bool m_AdAvailableFreeMoney = false;
    private bool m_AdAvailableContinue = false;


    /// <summary>
    /// True when Unity Ads is ready or the cached VidCoin flag is set, so either source counts.
    /// </summary>
    public bool AdAvailableFreeMoney
    {
        get
        {
            if (Advertisement.IsReady() || m_AdAvailableFreeMoney) return true;
            
            return false;
        }
    }

    public bool AdAvailableContinue
    {
        get
        {
            if (Advertisement.IsReady() || m_AdAvailableContinue) return true;

            return false;
        }
    }

    public enum Reward
    {
        VIRTUALMONEY,
        RETRY,
        TRIALPREMIUM,
        ACTION
    }

    /// <summary>
    /// Set by each Show method before the ad starts and read by GiveReward when a view completes; a
    /// second request before completion overwrites it.
    /// </summary>
    private Reward m_CurrentReward;
    private Action m_RewardCallback;
    private Action m_FinishedCallback;
    private Action m_threadCallback;
    private Action m_threadFinishCallback;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () 
    {
        // Handler lists are cleared before adding, so a reloaded scene's new instance doesn't
        // leave earlier handlers registered beside its own.
        VidCoin.OnDidValidateView.Clear();
        VidCoin.OnViewDidDisappear.Clear();
        VidCoin.OnCampaignsUpdate.Clear();

        VidCoin.OnDidValidateView.Add(OnDidValidateViewDelegate);
        VidCoin.OnViewDidDisappear.Add(OnViewDidDisappear);
        VidCoin.OnCampaignsUpdate.Add(OnCampaignsUpdate);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Deferred callbacks run here, in Unity's frame loop, and are nulled after one call so
        // each fires once.
        if (m_threadCallback != null)
        {
            m_threadCallback.Invoke();
            m_threadCallback = null;
        }
        if (m_threadFinishCallback != null)
        {
            m_threadFinishCallback.Invoke();
            m_threadFinishCallback = null;
        }
	}

    public void OnViewDidDisappear(Dictionary<string, object> viewInfo)
    {
        Debug.Log("[VidCoin] View disappeared");
        // The cast expects a "statusCode" entry in viewInfo; a missing key throws. Only
        // VIEW_VALIDATED grants the reward; a cancelled or unvalidated view does nothing.
        VidCoin.VCStatusCode status = (VidCoin.VCStatusCode)viewInfo["statusCode"];

        switch (status)
        {
            case VidCoin.VCStatusCode.VIEW_VALIDATED:
                GiveReward();
                break;
            case VidCoin.VCStatusCode.VIEW_USER_CANCELLED:
                break;
            case VidCoin.VCStatusCode.VIEW_DID_FINISH:
                break;
        }
    }

    public void OnDidValidateViewDelegate(Dictionary<string, object> viewInfo)
    {
        Debug.Log("[VidCoin] Received response from server.");
        VidCoin.VCStatusCode status = (VidCoin.VCStatusCode)viewInfo["statusCode"];

        switch (status)
        {
            case VidCoin.VCStatusCode.VIEW_VALIDATED:
                break;
            case VidCoin.VCStatusCode.VIEW_SERVER_ERROR:
                Debug.Log("[VidCoin] VidCoin denied the view.");
                break;
        }
    }

    public void OnCampaignsUpdate()
    {
        // Called when VidCoin's campaigns change; caches availability so the properties and Show
        // methods can check it without querying VidCoin.
        m_AdAvailableFreeMoney = VidCoin.VideoIsAvailableForPlacement(GameConstants.VidCoinPlacementCodeBonus);
        m_AdAvailableContinue = VidCoin.VideoIsAvailableForPlacement(GameConstants.VidCoinPlacementCodeBonus);
    }

    public void ShowAdForVirtualMoney(Action _callback)
    {
        // GiveReward schedules this callback only when a reward is granted, so a skipped or failed
        // view leaves it stored.
        m_FinishedCallback = _callback;
        ShowAdForVirtualMoney();
    }

    public void ShowAdForVirtualMoney()
    {
        m_CurrentReward = Reward.VIRTUALMONEY;
        // Unity Ads wins whenever ready; VidCoin plays only if its cached flag is set, and
        // otherwise nothing plays and no callback fires.
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions {resultCallback = OnUnityAdsFinish});
        }
        else if (m_AdAvailableFreeMoney)
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }

        
    }

    public void ShowAdForAction(Action reward)
    {
        // On a completed view GiveReward schedules this Action for the next Update instead of
        // crediting money.
        m_RewardCallback = reward;
        m_CurrentReward = Reward.ACTION;
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = OnUnityAdsFinish });
        }
        else if (m_AdAvailableFreeMoney)
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }


    }

    public void ShowAdForContinue()
    {
        m_CurrentReward = Reward.RETRY;
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = OnUnityAdsFinish });
        }
        else if (m_AdAvailableFreeMoney)
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }
    }

    public void OnUnityAdsFinish(ShowResult result)
    {
        Debug.LogError("AD FINISHED STATUS : " + result.ToString());
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("[UnityAds] Unity validated the view.");
                // Only a fully watched Unity Ads view grants the reward; Skipped and Failed are
                // only logged.
                GiveReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("[UnityAds] User Cancelled the view.");
                break;
            case ShowResult.Failed:
                Debug.Log("[UnityAds] Unity denied the view.");
                break;
        }
    }

    public void GiveReward()
    {
        if (m_CurrentReward == Reward.VIRTUALMONEY)
        {
            // Credits GameConstants.FreeMoneyForAd and saves at once so the new balance is
            // persisted.
            UserCollection.Instance.AddMoney(GameConstants.FreeMoneyForAd);
            UserCollection.Instance.Save();
        }
        else if (m_CurrentReward == Reward.RETRY)
        {
            Debug.LogError("TODO : RETRY");
        }
        else if (m_CurrentReward == Reward.ACTION)
        {
            if (m_RewardCallback != null) m_threadCallback = m_RewardCallback;
        }

        // Applies to every reward type; the field is cleared so the same callback isn't scheduled
        // twice.
        if (m_FinishedCallback != null)
        {
            m_threadFinishCallback = m_FinishedCallback;
            m_FinishedCallback = null;
        }

    }
}
