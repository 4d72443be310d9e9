/*
 * Unity component behind the store buttons and the receipt-check dialogs on iOS. Awake publishes
 * the component as Instance and runs IOSInapp_PaymentManager.init; each Buy_ method checks the
 * network and whether the store is loaded before asking the payment manager to buy.
 * GetLocalizedPrice is called back once the store loads and copies each product's price text into
 * PlayerPrefs for the menu. The receipt methods form a dialog chain: load the local receipt, offer
 * to send it to Apple's sandbox verification service, or offer a refresh and then a reload.
 * ReceiptData is the state shared between that chain and SendRequest.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IOSInapp_Scipt : MonoBehaviour {
    public static IOSInapp_Scipt Instance;
    /// <summary>
    /// Raw receipt bytes kept by OnReceiptLoaded for the later SendRequest coroutine.
    /// </summary>
    private byte[] ReceiptData;

    void Awake()
    {
        // Set before init so the store-loaded callback can reach this component.
        Instance = this;
        IOSInapp_PaymentManager.init();
    }
    private void StoreProductViewDisnissed () {
		ISN_Logger.Log ("Store Product View was dismissed");
	}

    public void Buy_HeapOfTocken()
    {
        // Without a network the user gets an alert and no purchase starts.
        if (CheckForInternet())
        {
            if (SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded)
            {
                IOSInapp_PaymentManager.buyItem(IOSInapp_PaymentManager.heapOfTokens);
            }
            else
            {
                // When the store is not loaded yet no purchase starts here; since init returns at
                // once after its first run, this call does not load the store again.
                IOSInapp_PaymentManager.init();
            }
        }
        else
        {
            IOSMessage.Create("Internet", "Sorry,No Internet Connection");
        }
    }

    public void Buy_RemoveAds()
    {
        if (CheckForInternet())
        {
            if (SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded)
            {
                IOSInapp_PaymentManager.buyItem(IOSInapp_PaymentManager.removeAds);
            }
            else
            {
                IOSInapp_PaymentManager.init();
            }
        }
        else
        {
            IOSMessage.Create("Internet", "Sorry,No Internet Connection");
        }
    }

    public void Buy_StackOfCoins()
    {
        if (CheckForInternet())
        {
            if (SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded)
            {
                IOSInapp_PaymentManager.buyItem(IOSInapp_PaymentManager.stackOfCoins);
            }
            else
            {
                IOSInapp_PaymentManager.init();
            }
        }
        else
        {
            IOSMessage.Create("Internet", "Sorry,No Internet Connection");
        }
    }

    public void Buy_Contest()
    {
        if (CheckForInternet())
        {
            if (SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded)
            {
                IOSInapp_PaymentManager.buyItem(IOSInapp_PaymentManager.Contest);
            }
            else
            {
                IOSInapp_PaymentManager.init();
            }
        }
        else
        {
            IOSMessage.Create("Internet", "Sorry,No Internet Connection");
        }
    }



    public void Restore () {
        if (CheckForInternet())
        {
            // Results come back through the payment manager's OnRestoreComplete popup and, per
            // item, its transaction handler.
            SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.RestorePurchases();
        }
        else
        {
            IOSMessage.Create("Internet", "Sorry,No Internet Connection");
        }
    }
    
	public void GetLocalizedPrice()
    {
        // Does nothing until the store is loaded.
        if (SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.IsStoreLoaded)
        {
            // Prices are stored as the store's localized strings, one PlayerPrefs key per product.
            PlayerPrefs.SetString("heap_tokens",SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.GetProductById(IOSInapp_PaymentManager.heapOfTokens).LocalizedPrice);
            PlayerPrefs.SetString("remove_ads",SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.GetProductById(IOSInapp_PaymentManager.removeAds).LocalizedPrice);
            PlayerPrefs.SetString("stack_of_tokens",SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.GetProductById(IOSInapp_PaymentManager.stackOfCoins).LocalizedPrice);
            PlayerPrefs.SetString("contest",SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>.Instance.GetProductById(IOSInapp_PaymentManager.Contest).LocalizedPrice);

            if (Menu.Instance != null)
            {
                Menu.Instance.UpdateStoreCost();
            }
        }
    }
   
    void OnReceiptLoaded(ISN_LocalReceiptResult result)
    {

        ISN_Logger.Log("OnReceiptLoaded");
        // Unhooked at once so one load runs this handler only once; Dialog_RetrieveLocalReceipt
        // hooks it again before each new load.
        ISN_Security.OnReceiptLoaded -= OnReceiptLoaded;

        if (result.Receipt != null)
        {
            ReceiptData = result.Receipt;

            IOSDialog dialog = IOSDialog.Create("Success", "Receipt loaded, byte array length: " + result.Receipt.Length + " Would you like to veriday it with Apple Sandbox server?");
            dialog.OnComplete += OnVerifayComplete;
        }
        else
        {
            IOSDialog dialog = IOSDialog.Create("Failed", "No Receipt found on the device. Would you like to refresh local Receipt?");
            // OnComplete acts only on Yes, so a No answer ends the chain here.
            dialog.OnComplete += OnComplete;
        }
    }

    private void OnVerifayComplete(IOSDialogResult res)
    {
        if (res == IOSDialogResult.YES)
        {
            StartCoroutine(SendRequest());
        }
    }


    IEnumerator SendRequest()
    {
        // Reads ReceiptData as set by OnReceiptLoaded; the body sent is a JSON object whose
        // "receipt-data" field holds the receipt in Base64, encoded as UTF-8.
        string base64string = Convert.ToBase64String(ReceiptData);

        Dictionary<string, object> OriginalJSON = new Dictionary<string, object> ();
        OriginalJSON.Add ("receipt-data", base64string);
		

        string data = SA.Common.Data.Json.Serialize(OriginalJSON);
        // Convert string to binary data

        byte[] binaryData = System.Text.Encoding.UTF8.GetBytes(data);

        // Passing post data makes WWW send a POST; the yield resumes the coroutine when the reply
        // or an error arrives.
        WWW www = new WWW("https://sandbox.itunes.apple.com/verifyReceipt", binaryData);

        //Waiting For Reply From Server.
        yield return www;

        //When Reply Comes.
        if (www.error == null)
        {
            // The reply is only logged; nothing here reads or acts on the verification result.
            Debug.Log(www.text);
        }
        else
        {
            Debug.Log(www.error);
        }
    }
        private void OnComplete(IOSDialogResult res)
    {
        if (res == IOSDialogResult.YES)
        {
            // The handler is hooked before the request starts so the result is not missed.
            ISN_Security.OnReceiptRefreshComplete += OnReceiptRefreshComplete;
            ISN_Security.Instance.StartReceiptRefreshRequest();
        }
    }

    void OnReceiptRefreshComplete(SA.Common.Models.Result res)
    {
        if (res.IsSucceeded)
        {
            // Yes on this dialog leads back to reading the local receipt and so to
            // OnReceiptLoaded.
            IOSDialog dialog = IOSDialog.Create("Success", "Receipt Refreshed, would you like to check it again?");
            dialog.OnComplete += Dialog_RetrieveLocalReceipt;
        }
        else
        {
            IOSNativePopUpManager.showMessage("Fail", "Receipt Refresh Failed");
        }
    }

    void Dialog_RetrieveLocalReceipt(IOSDialogResult res)
    {
        if (res == IOSDialogResult.YES)
        {
            ISN_Security.OnReceiptLoaded += OnReceiptLoaded;
            ISN_Security.Instance.RetrieveLocalReceipt();
        }
    }

    public bool CheckForInternet()
    {
        // Local network and carrier data count as online; NotReachable and any other value count
        // as offline. This tests only the network type the device reports, not a live connection
        // to the store.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }
        return false;
    }

}
