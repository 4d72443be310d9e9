// Stand-in for the Supersonic ads SDK: no ads are shown; the agent only raises the SDK's events
// in order and records what would have been shown, so the game code can run and be tested.
using System;

public static class Supersonic
{
    private static readonly SupersonicAgent agent = new SupersonicAgent();

    public static SupersonicAgent Agent
    {
        get { return agent; }
    }
}

public class SupersonicAgent
{
    private bool interstitialInitialized;
    private bool rewardedVideoAvailable;
    private bool interstitialReady;
    // What would have been shown.
    public int RewardedVideosShown;
    public int InterstitialsShown;

    public void Reset()
    {
        interstitialInitialized = false;
        rewardedVideoAvailable = false;
        interstitialReady = false;
        RewardedVideosShown = 0;
        InterstitialsShown = 0;
    }

    public void start()
    {
    }

    public void initRewardedVideo(string appKey, string userId)
    {
        rewardedVideoAvailable = true;
        // Both events fire inside this call; the real SDK raises them later, once a video has
        // loaded.
        SupersonicEvents.RaiseRewardedVideoInitSuccess();
        SupersonicEvents.RaiseVideoAvailabilityChanged(true);
    }

    public void initInterstitial(string appKey, string userId)
    {
        interstitialInitialized = true;
    }

    public void loadInterstitial()
    {
        if (interstitialInitialized)
        {
            interstitialReady = true;
        }
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideoAvailable;
    }

    public void showRewardedVideo()
    {
        if (!rewardedVideoAvailable)
        {
            return;
        }
        RewardedVideosShown++;
        // The whole ad plays out within this call with a fixed placement and reward; the real SDK
        // sends these events over later frames while the user watches, with the reward of the
        // configured placement.
        SupersonicEvents.RaiseRewardedVideoAdOpened();
        SupersonicEvents.RaiseVideoStart();
        SupersonicEvents.RaiseVideoEnd();
        SupersonicEvents.RaiseRewardedVideoAdRewarded(new SupersonicPlacement("DefaultRewardedVideo", "Virtual Item", 1));
        SupersonicEvents.RaiseRewardedVideoAdClosed();
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            return;
        }
        // No interstitial events are raised here, unlike the real SDK, which reports the ad
        // opening and closing.
        interstitialReady = false;
        InterstitialsShown++;
    }

    public void onPause()
    {
    }

    public void onResume()
    {
    }
}

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onVideoStartEvent;
    public static event Action onVideoEndEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;

    internal static void RaiseRewardedVideoInitSuccess()
    {
        onRewardedVideoInitSuccessEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoInitFail(SupersonicError error)
    {
        onRewardedVideoInitFailEvent?.Invoke(error);
    }

    internal static void RaiseRewardedVideoAdOpened()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RaiseVideoStart()
    {
        onVideoStartEvent?.Invoke();
    }

    internal static void RaiseVideoEnd()
    {
        onVideoEndEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoAdRewarded(SupersonicPlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    internal static void RaiseVideoAvailabilityChanged(bool available)
    {
        onVideoAvailabilityChangedEvent?.Invoke(available);
    }
}

public class SupersonicError
{
    public int Code { get; }
    public string Description { get; }

    public SupersonicError(int code, string description)
    {
        Code = code;
        Description = description;
    }

    public override string ToString()
    {
        return Code + " : " + Description;
    }
}

public class SupersonicPlacement
{
    public string PlacementName { get; }
    public string RewardName { get; }
    public int RewardAmount { get; }

    public SupersonicPlacement(string placementName, string rewardName, int rewardAmount)
    {
        PlacementName = placementName;
        RewardName = rewardName;
        RewardAmount = rewardAmount;
    }

    public override string ToString()
    {
        return PlacementName + " : " + RewardName + " : " + RewardAmount;
    }
}
