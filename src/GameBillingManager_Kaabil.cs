/*
 * Handles Android in-app purchases for four fixed product ids through static methods. init
 * registers the products and the two result handlers and then loads the store, and purchase runs
 * init before buying so the store is set up first. Each store price is written to PlayerPrefs
 * under its product id. A successful purchase becomes a PlayerPrefs change for that product, a
 * refresh of the menu or hint screen where one exists, and for tokens a cloud save.
 */
using UnityEngine;

/// <summary>
/// Android purchases, the counterpart of IOSInapp_PaymentManager: connects to the store's billing
/// with the four products when it starts, writes their prices where UpdateStoreCost reads them,
/// buys the named product and applies the same unlocks, saving progress through CloudSave_Kaabil.
/// </summary>
public class GameBillingManager_Kaabil : MonoBehaviour
{
    public const string stackOfTokens = "stack_of_tokens";
    public const string heapOfTokens = "heap_tokens";
    public const string removeAds = "remove_ads";
    public const string contest = "contest";

    void Start()
    {
        init();
    }

    public static void init()
    {
        // Once connected, the products and handlers are already registered, so init returns at
        // once and purchase goes straight to the store.
        if (AndroidInAppPurchaseManager.Instance.IsConnected)
        {
            //No need to re-init
            return;
        }

        AndroidInAppPurchaseManager.Instance.AddProduct(stackOfTokens);
        AndroidInAppPurchaseManager.Instance.AddProduct(heapOfTokens);
        AndroidInAppPurchaseManager.Instance.AddProduct(removeAds);
        AndroidInAppPurchaseManager.Instance.AddProduct(contest);

        // Removing each handler before adding it leaves exactly one subscription, so a repeated
        // init does not make one purchase add tokens twice.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;

        AndroidInAppPurchaseManager.Instance.LoadStore();
    }

    public static void purchase(string SKU)
    {
        init();
        AndroidInAppPurchaseManager.Instance.Purchase(SKU);
    }

    private static void OnRetrieveProductsFinished(BillingResult result)
    {
        if (result.IsSuccess)
        {
            foreach (GoogleProductTemplate tpl in AndroidInAppPurchaseManager.Instance.Inventory.Products)
            {
                // Each price is saved under its product id, e.g. key "heap_tokens" holds that
                // product's localized price text, which UpdateStoreCost then reads.
                PlayerPrefs.SetString(tpl.SKU, tpl.LocalizedPrice);
            }
            if (Menu.Instance != null)
            {
                Menu.Instance.UpdateStoreCost();
            }
        }
    }

    private static void OnProductPurchased(BillingResult result)
    {
        if (!result.IsSuccess)
        {
            Debug.Log("Purchase failed: " + result.Message);
            return;
        }
        switch (result.Purchase.SKU)
        {
            case heapOfTokens:
                // Tokens are added to the stored total: with 20 saved, a heap purchase leaves 370
                // and a stack purchase 170.
                AddTokens(350, heapOfTokens);
                break;
            case stackOfTokens:
                AddTokens(150, stackOfTokens);
                if (UIHintMgr.instance != null)
                {
                    UIHintMgr.instance.HintClick();
                }
                break;
            case removeAds:
                // Ad removal and contest access are stored as flags set to 1 and are never
                // consumed, unlike the token packs.
                PlayerPrefs.SetInt("Ads", 1);
                if (Menu.Instance != null)
                {
                    Menu.Instance.UpdateStoreCost();
                }
                break;
            case contest:
                PlayerPrefs.SetInt("PlayContest", 1);
                if (Menu.Instance != null)
                {
                    Menu.Instance.CheckForContest();
                }
                break;
        }
    }

    // Tokens are consumable: they are consumed once added, so they can be bought again.
    private static void AddTokens(int TokensCount, string SKU)
    {
        // A player with no saved tokens starts from 0, because GetInt gives 0 for a missing key.
        PlayerPrefs.SetInt("Tokens", PlayerPrefs.GetInt("Tokens") + TokensCount);
        AndroidInAppPurchaseManager.Instance.Consume(SKU);
        CloudSave_Kaabil.Instance.SendToCloud();
    }
}
