/*
 * Runs the Supersonic ad agent as one persistent instance. Start initialises rewarded video and
 * interstitials, and the event handlers are attached while the object is enabled. A rewarded video
 * is first flagged as being for tokens or for energy; when it closes, the matching reward is
 * granted and the close handler is removed. Interstitials are shown only while the "Ads"
 * preference reads 0, and the level-fail one at most once every two minutes.
 */
using System;
using UnityEngine;




public class SuperSonicADS : MonoBehaviour
{
    public static SuperSonicADS Instance;
    public bool VideoForTokens;
    public bool VideoForEnergy;
    private DateTime LastInterstitialTime;
    private String appKey;
       void Awake()
        {
            // A second instance destroys its own game object, so only the first survives scene
            // loads.
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }
	
        // Use this for initialization
    void Start () {
        Supersonic.Agent.start();
   
        // Backdating by two minutes lets the first LevelFailInterstial call pass its time gate.
        LastInterstitialTime = DateTime.Now.Subtract(new TimeSpan(0, 2, 0));
        VideoForTokens = false;
        VideoForEnergy = false;
        string userId = SystemInfo.deviceUniqueIdentifier;
        appKey = "YOUR_SUPERSONIC_APP_KEY";
        Supersonic.Agent.initRewardedVideo(appKey, userId);
        Supersonic.Agent.initInterstitial(appKey, userId);
        Supersonic.Agent.loadInterstitial();
    }
	void OnEnable(){
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
    }

    public void RewardForEnergy()
    {
        if (CheckForInternet())
        {
            if (Supersonic.Agent.isRewardedVideoAvailable())
            {
                VideoForEnergy = true;
                // The close handler is added per show and removes itself when it runs, so the
                // reward is granted once per video.
                SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
                Supersonic.Agent.showRewardedVideo();
                
            }else
            {

                AndroidMessage.Create("Sorry", "NO ADS");
                
            }

        }else
        {
            AndroidMessage.Create("Sorry", "NO Internet");
            
        }
    }

    public void RewardForTokens()
    {
        if (CheckForInternet())
        {
          
            if (Supersonic.Agent.isRewardedVideoAvailable())
            {
             
                VideoForTokens = true;
                SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
                Supersonic.Agent.showRewardedVideo();
                
            }
            else
            {
                AndroidMessage.Create("Sorry", "NO ADS");
               
            }

        }
        else
        {
            AndroidMessage.Create("Sorry", "NO Internet");
            
        }
    }

    public void Staticadd()
    {
        if (Supersonic.Agent.isInterstitialReady())
        {
            Supersonic.Agent.showInterstitial();
        }
    }

    public void ShowInterstial()
		{ 
            // PlayerPrefs.GetInt returns 0 for a missing key, so ads show unless "Ads" has been
            // set to some other value.
            if (PlayerPrefs.GetInt("Ads") == 0)
            {
                if (Supersonic.Agent.isInterstitialReady())
                {
                    Supersonic.Agent.showInterstitial();
                    Supersonic.Agent.loadInterstitial();
                }
                else
                {
                    Supersonic.Agent.loadInterstitial();
                }
            }
		}

    public void LevelFailInterstial()
		{ 
            if (PlayerPrefs.GetInt("Ads") == 0)
            {
                TimeSpan TS = DateTime.Now.Subtract(LastInterstitialTime);
                // Uses TotalMinutes, not Minutes, so 1.5 minutes after the last show the call does
                // nothing, and at 2 minutes or more it may show.
                if (TS.TotalMinutes >= 2)
                {
                    print("LastInterstitialTime....." + LastInterstitialTime + "difference....." + TS.Minutes);
                    if (Supersonic.Agent.isInterstitialReady())
                    {
                        // The time is recorded only when an ad is actually shown. A not-ready ad
                        // just starts loading, and the next call can try again.
                        LastInterstitialTime = DateTime.Now;
                        Supersonic.Agent.showInterstitial();
                        Supersonic.Agent.loadInterstitial();
                    }
                    else
                    {
                        Supersonic.Agent.loadInterstitial();
                    }
                }
            }
		}

    void RewardedVideoInitSuccessEvent()
    {
        Debug.Log("RewardedVideoInitSuccessEvent");
       
    }

    void RewardedVideoInitFailEvent(SupersonicError error)
    {
        Debug.Log("Init rewarded video error ");
    }

    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("RewardedVideoAdOpenedEvent");
        
      
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("RewardedVideoAdClosedEvent");
        print("VideoForEnergy: "+ VideoForEnergy);
        print("VideoForTokens: " + VideoForTokens);
        // Each flag is cleared after its reward: tokens add 5 through TokenManager, and energy
        // adds 1 to the stored "EnergyBarVal".
        if (VideoForTokens)
        {

            TokenManager.Instance.AddTokens(5);
            VideoForTokens = false;
        }
        if (VideoForEnergy)
        {

        
			PlayerPrefs.SetInt("EnergyBarVal", PlayerPrefs.GetInt("EnergyBarVal") + 1);
            VideoForEnergy = false;
            

        }         
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
    }

    void VideoAvailabilityChangedEvent(bool available)
    {
    }
    void VideoStartEvent()
    {

    }
    void VideoEndEvent()
    {
    }
    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {

    }
    
    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            Supersonic.Agent.onPause();
        }
        else
        {
            Supersonic.Agent.onResume();
        }
    }
    void OnDisable()
    {
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }


    public bool CheckForInternet()
    {
       // Carrier data and local network both count as online, and any other reachability value
       // returns false.
       if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
             return true;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
             return false;
        }else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
              return true;
        }
        return false;
	}
}
