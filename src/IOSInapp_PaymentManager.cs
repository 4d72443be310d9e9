/*
 * Drives iOS in-app purchases through the IOSInAppPurchaseManager singleton and turns finished
 * transactions into stored rewards. init registers the four product IDs, hooks the purchase
 * manager's static events and loads the store; buyItem starts a purchase, and the store answers
 * later through OnTransactionComplete. Purchased and Restored results go to UnlockProducts, which
 * maps the product ID to a reward method that writes PlayerPrefs and, for token rewards, pushes
 * progress to iCloud. When the store finishes loading, OnStoreKitInitComplete asks
 * IOSInapp_Scipt.Instance to cache localized prices, so that component must already exist.
 */
using UnityEngine;
using System;

public class IOSInapp_PaymentManager
{

	/// <summary>
	/// Store product identifiers; UnlockProducts switches on these same constants, so a purchase is
	/// rewarded only if its ID matches one of them exactly.
	/// </summary>
	public const string heapOfTokens = "com.mp.kaabil.hot";
	public const string removeAds = "com.mp.kaabil.removeads";
	public const string stackOfCoins = "com.mp.kaabil.sot";
	public const string Contest = "com.mp.kaabil.contest";
	/// <summary>
	/// Guards init for the app's lifetime; being static, it keeps the event handlers from being
	/// added a second time.
	/// </summary>
	private static bool IsInitialized = false;
	public static void init()
	{
		if (IsInitialized)
		{
			//No need to re-init
            return;
		}

        SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(heapOfTokens);
        SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(removeAds);
        SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(stackOfCoins);
        SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(Contest);

        IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;

        //Action created when the Plugin cheks if the store is available for purchases.
        IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;

		//Action created when the plugin receives transactional updates.
		IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;

        //Action created for restoring purchases
		IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;

		// The flag is set before LoadStore, so later init calls return at once even if the store
		// has not finished loading.
		IsInitialized = true;

		//Loading the store at the time to get the product data
		SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.LoadStore (false);
       
    }

    /// <summary>
    /// Only starts the request; any reward arrives later through OnTransactionComplete.
    /// </summary>
    public static void buyItem(string productId)
	{
		SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct (productId);
	}

    /// <summary>
    /// IDs not listed here fall through with no reward. Both token packs add to the same "Tokens"
    /// key.
    /// </summary>
    private static void UnlockProducts(string productIdentifier)
	{
        switch (productIdentifier)
		{

            case (heapOfTokens):
                AddHeapOfCoins(350);
                break;
            case(removeAds):
                RemoveAds();
                break;
            case(stackOfCoins):
                StackOfCoins(150);
                break;
            case Contest:
                Contest_store();
                break;

        }

    }

	private static void OnTransactionComplete (IOSStoreKitResult result) {
		ISN_Logger.Log("OnTransactionComplete: " + result.ProductIdentifier);
		ISN_Logger.Log("OnTransactionComplete: state: " + result.State);


		switch(result.State) {

		case InAppPurchaseState.Purchased:
			UnlockProducts(result.ProductIdentifier);
			break;
		
		case InAppPurchaseState.Failed:
		
			ISN_Logger.Log("Transaction failed with error, code: " + result.Error.Code);
			ISN_Logger.Log("Transaction failed with error, description: " + result.Error.Message);
			break;
		// Restored results take the same path as Purchased, so the product's reward method runs
		// again for that ID.
		case InAppPurchaseState.Restored:
			UnlockProducts(result.ProductIdentifier);
			break;
		}
	}



	private static void OnRestoreComplete (IOSStoreKitRestoreResult res) {
		if(res.IsSucceeded) {
			IOSNativePopUpManager.showMessage ("Success", "Restore Compleated");
		} else {
			IOSNativePopUpManager.showMessage ("Failed" + res.Error.Code, res.Error.Message);
		}
	}


	private static void HandleOnVerificationComplete (IOSStoreKitVerificationResponse response) {
		ISN_Logger.Log("ORIGINAL JSON: " + response.originalJSON);
	}

	private static void OnStoreKitInitComplete(SA.Common.Models.Result result) {
		if(result.IsSucceeded) {
			int avaliableProductsCount = 0;
			foreach(IOSProductTemplate tpl in SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.Products) {
				if(tpl.IsAvaliable) {
					avaliableProductsCount++;
				}
			}
			// Runs only when the store loaded; IOSInapp_Scipt sets Instance in its Awake before it
			// calls init.
			IOSInapp_Scipt.Instance.GetLocalizedPrice();
		}
	}
    public static void AddHeapOfCoins(int tockensCount)
    {
        // An unset key reads as 0, so a first purchase of 350 gives 0 + 350 = 350; with 20 held it
        // gives 370. The new total is then written to iCloud.
        PlayerPrefs.SetInt("Tokens", PlayerPrefs.GetInt("Tokens") + tockensCount);
        Ios_CloudManagerScipt.Instance.SaveGameProgressToCloud();
    }
    public static void RemoveAds()
    {
        // Writes a flag only; Menu, when present, refreshes its store display.
        PlayerPrefs.SetInt("Ads", 1);
        if (Menu.Instance != null)
        {
            Menu.Instance.UpdateStoreCost();
        }
    }
    public static void StackOfCoins(int coinsCount)
    {
        PlayerPrefs.SetInt("Tokens", PlayerPrefs.GetInt("Tokens") + coinsCount);
        Ios_CloudManagerScipt.Instance.SaveGameProgressToCloud();
        if (UIHintMgr.instance != null)
        {
            UIHintMgr.instance.HintClick();
        }
    }

    public static void Contest_store()
    {
        PlayerPrefs.SetInt("PlayContest", 1);
        if (Menu.Instance != null)
        {
            Menu.Instance.CheckForContest();
        }
    }
}
