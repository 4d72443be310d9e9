// Stand-in for the iOS native plugin: a StoreKit store that lists the added products but answers
// every purchase as failed and unpaid (except one purchase right after a test's own
// SetNextPurchasePaid() call), an in-memory iCloud key/value store, a device with no receipt,
// and popups and dialogs that are only recorded.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

public enum InAppPurchaseState
{
    Purchased,
    Restored,
    Deferred,
    Failed
}

public class IOSProductTemplate
{
    public string Id;
    public bool IsAvaliable;
    public string LocalizedPrice;
}

public class IOSStoreKitResult
{
    public string ProductIdentifier { get; private set; }
    public InAppPurchaseState State { get; private set; }
    public Error Error { get; private set; }

    public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state, Error error = null)
    {
        ProductIdentifier = productIdentifier;
        State = state;
        Error = error;
    }
}

public class IOSStoreKitRestoreResult : Result
{
    public IOSStoreKitRestoreResult()
    {
    }

    public IOSStoreKitRestoreResult(Error error) : base(error)
    {
    }
}

public class IOSStoreKitVerificationResponse
{
    public string originalJSON;
}

public class IOSInAppPurchaseManager : SA.Common.Pattern.Singleton<IOSInAppPurchaseManager>
{
    private const int PaymentCancelled = 2;

    public static event Action<Result> OnStoreKitInitComplete;
    public static event Action<IOSStoreKitResult> OnTransactionComplete;
    public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
    public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;

    public bool IsStoreLoaded { get; private set; }
    public List<IOSProductTemplate> Products { get; private set; } = new List<IOSProductTemplate>();

    private readonly List<string> _ids = new List<string>();
    private readonly List<string> _owned = new List<string>();
    private bool _nextPurchasePaid;

    public void AddProductId(string id)
    {
        if (!_ids.Contains(id))
        {
            _ids.Add(id);
        }
    }

    public void LoadStore(bool forceLoad)
    {
        Products.Clear();
        foreach (string id in _ids)
        {
            // forceLoad is ignored, and every added id is listed as available at the fixed price
            // "$0.99", where the real store takes each product's price from the App Store.
            Products.Add(new IOSProductTemplate { Id = id, IsAvaliable = true, LocalizedPrice = "$0.99" });
        }
        IsStoreLoaded = true;
        OnStoreKitInitComplete?.Invoke(new Result());
    }

    public IOSProductTemplate GetProductById(string id)
    {
        return Products.Find(p => p.Id == id);
    }

    // For tests only: lets the next BuyProduct call succeed as paid, once.
    public void SetNextPurchasePaid()
    {
        _nextPurchasePaid = true;
    }

    public void BuyProduct(string id)
    {
        if (!_nextPurchasePaid)
        {
            OnTransactionComplete?.Invoke(new IOSStoreKitResult(id, InAppPurchaseState.Failed, new Error(PaymentCancelled, "Payment cancelled, not paid")));
            return;
        }
        _nextPurchasePaid = false;
        if (!_owned.Contains(id))
        {
            _owned.Add(id);
        }
        OnTransactionComplete?.Invoke(new IOSStoreKitResult(id, InAppPurchaseState.Purchased));
    }

    public void RestorePurchases()
    {
        // Restores only what BuyProduct bought during this run and raises the events before
        // returning; the real store asks the App Store for the purchases of the player's account.
        foreach (string id in _owned.ToArray())
        {
            OnTransactionComplete?.Invoke(new IOSStoreKitResult(id, InAppPurchaseState.Restored));
        }
        OnRestoreComplete?.Invoke(new IOSStoreKitRestoreResult());
    }
}

public class iCloudData
{
    public string key { get; private set; }
    public string stringValue { get; private set; }
    public bool IsEmpty { get { return string.IsNullOrEmpty(stringValue); } }

    public iCloudData(string key, string stringValue)
    {
        this.key = key;
        this.stringValue = stringValue;
    }
}

public class iCloudManager : SA.Common.Pattern.Singleton<iCloudManager>
{
    public static event Action<Result> OnCloudInitAction;
    public static event Action<iCloudData> OnCloudDataReceivedAction;
    public static event Action<List<iCloudData>> OnStoreDidChangeExternally;

    private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

    public void setString(string key, string value)
    {
        _values[key] = value;
    }

    public void requestDataForKey(string key)
    {
        string value;
        _values.TryGetValue(key, out value);
        OnCloudDataReceivedAction?.Invoke(new iCloudData(key, value));
    }
}

public static class ISN_Logger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}

public static class IOSNativePopUpManager
{
    public static List<(string Title, string Message)> Shown = new List<(string Title, string Message)>();

    public static void showMessage(string title, string message)
    {
        Shown.Add((title, message));
    }
}

public class IOSMessage
{
    public static List<IOSMessage> Created = new List<IOSMessage>();

    public string Title { get; private set; }
    public string Message { get; private set; }

    public static IOSMessage Create(string title, string message)
    {
        IOSMessage msg = new IOSMessage { Title = title, Message = message };
        Created.Add(msg);
        return msg;
    }
}

public enum IOSDialogResult
{
    YES,
    NO
}

public class IOSDialog
{
    public static List<IOSDialog> Created = new List<IOSDialog>();

    public string Title { get; private set; }
    public string Message { get; private set; }

    /// <summary>
    /// Nothing here ever raises OnComplete, since no dialog is shown; the real dialog raises it
    /// when the player picks an answer.
    /// </summary>
    public event Action<IOSDialogResult> OnComplete;

    public static IOSDialog Create(string title, string message)
    {
        IOSDialog dialog = new IOSDialog { Title = title, Message = message };
        Created.Add(dialog);
        return dialog;
    }
}

public class ISN_LocalReceiptResult
{
    public byte[] Receipt { get; private set; }

    public ISN_LocalReceiptResult(byte[] receipt)
    {
        Receipt = receipt;
    }
}

public class ISN_Security : SA.Common.Pattern.Singleton<ISN_Security>
{
    public static event Action<ISN_LocalReceiptResult> OnReceiptLoaded;
    public static event Action<Result> OnReceiptRefreshComplete;

    public void RetrieveLocalReceipt()
    {
        // No receipt exists on this machine.
        OnReceiptLoaded?.Invoke(new ISN_LocalReceiptResult(null));
    }

    public void StartReceiptRefreshRequest()
    {
        OnReceiptRefreshComplete?.Invoke(new Result(new Error(1, "Receipt refresh is not available on this machine")));
    }
}
