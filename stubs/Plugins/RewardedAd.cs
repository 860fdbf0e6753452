// Stand-in for the rewarded-ad service (not its code): no ad is ever shown here, so none completes
// and the reward is never given. Only a test's own call may complete the ad asked for.
using System;
using UnityEngine;

public static class RewardedAd
{
    static Action pendingReward;

    /// <summary>Asks for an ad for the placement key; onRewarded runs only when the ad completes.</summary>
    public static void Show(string key, Action onRewarded)
    {
        pendingReward = onRewarded;
        Debug.Log("No ad available for " + key);
    }

    internal static void Complete()
    {
        Action reward = pendingReward;
        pendingReward = null;
        if (reward != null) reward();
    }
}
