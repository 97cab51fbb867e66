// Stand-in for the VidCoin ad plugin: videos are always available; a played ad plays for about a second of frame time, then the server validates it and the view closes.
using System;
using System.Collections.Generic;

public static class VidCoin
{
    public enum VCStatusCode { VIEW_DID_FINISH, VIEW_USER_CANCELLED, VIEW_VALIDATED, VIEW_SERVER_ERROR }

    public static readonly List<Action<Dictionary<string, object>>> OnDidValidateView = new List<Action<Dictionary<string, object>>>();
    public static readonly List<Action<Dictionary<string, object>>> OnViewDidDisappear = new List<Action<Dictionary<string, object>>>();
    public static readonly List<Action> OnCampaignsUpdate = new List<Action>();

    public static bool VideoIsAvailableForPlacement(string placementCode) { return true; }

    public static void PlayAdForPlacementCode(string placementCode)
    {
        UnityEngine.Debug.Log("[VidCoin] playing " + placementCode);
        UnityEngine.PluginLater.Run(1f, () =>
        {
            Dictionary<string, object> info = new Dictionary<string, object> { { "statusCode", VCStatusCode.VIEW_VALIDATED } };
            foreach (Action<Dictionary<string, object>> h in OnDidValidateView.ToArray()) h(info);
            foreach (Action<Dictionary<string, object>> h in OnViewDidDisappear.ToArray()) h(info);
            foreach (Action h in OnCampaignsUpdate.ToArray()) h();
        });
    }
}
