// Stand-in for the Android in-app billing service: connects at once and lists the added products,
// but every purchase fails as cancelled and unpaid, except one purchase right after a test's own
// SetNextPurchasePaid() call.
using System;
using System.Collections.Generic;

public class GoogleProductTemplate
{
    public string SKU;
    public string Title;
    public string LocalizedPrice;
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string OrderId;
}

public class BillingResult
{
    internal const int RESPONSE_OK = 0;
    internal const int RESPONSE_USER_CANCELED = 1;
    internal const int RESPONSE_ITEM_NOT_OWNED = 8;

    public int Response { get; private set; }
    public string Message { get; private set; }
    public GooglePurchaseTemplate Purchase { get; private set; }
    public bool IsSuccess { get { return Response == RESPONSE_OK; } }
    public bool IsFailure { get { return !IsSuccess; } }

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    private readonly HashSet<string> _purchased = new HashSet<string>();

    public GoogleProductTemplate GetProductDetails(string sku)
    {
        return Products.Find(p => p.SKU == sku);
    }

    public bool IsProductPurchased(string sku)
    {
        return _purchased.Contains(sku);
    }

    internal void SetPurchased(string sku, bool purchased)
    {
        if (purchased)
        {
            _purchased.Add(sku);
        }
        else
        {
            _purchased.Remove(sku);
        }
    }
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public bool IsConnected { get; private set; }
    public AndroidInventory Inventory { get; private set; } = new AndroidInventory();

    private readonly List<string> _skus = new List<string>();
    private bool _nextPurchasePaid;
    private int _orderCount;

    public void AddProduct(string sku)
    {
        if (!_skus.Contains(sku))
        {
            _skus.Add(sku);
        }
    }

    /// <summary>
    /// Connecting and listing the products both happen inside this call, and the events are raised
    /// before it returns; the real billing service answers later, once its connection to the store
    /// is made.
    /// </summary>
    public void LoadStore()
    {
        IsConnected = true;
        ActionBillingSetupFinished?.Invoke(new BillingResult(BillingResult.RESPONSE_OK, "Billing connected"));
        Inventory.Products.Clear();
        foreach (string sku in _skus)
        {
            // Every product gets its id as title and the fixed price "$0.99", where the real
            // service reports the title and price set for each product in the store.
            Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, LocalizedPrice = "$0.99" });
        }
        ActionRetrieveProducsFinished?.Invoke(new BillingResult(BillingResult.RESPONSE_OK, "Products retrieved"));
    }

    // For tests only: lets the next Purchase call succeed as paid, once.
    public void SetNextPurchasePaid()
    {
        _nextPurchasePaid = true;
    }

    public void Purchase(string sku)
    {
        if (!_nextPurchasePaid)
        {
            ActionProductPurchased?.Invoke(new BillingResult(BillingResult.RESPONSE_USER_CANCELED, "User cancelled, not paid"));
            return;
        }
        _nextPurchasePaid = false;
        _orderCount++;
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku, OrderId = "TEST-ORDER-" + _orderCount };
        Inventory.SetPurchased(sku, true);
        ActionProductPurchased?.Invoke(new BillingResult(BillingResult.RESPONSE_OK, "Purchased", purchase));
    }

    public void Consume(string sku)
    {
        if (!Inventory.IsProductPurchased(sku))
        {
            ActionProductConsumed?.Invoke(new BillingResult(BillingResult.RESPONSE_ITEM_NOT_OWNED, "Item not owned: " + sku));
            return;
        }
        Inventory.SetPurchased(sku, false);
        ActionProductConsumed?.Invoke(new BillingResult(BillingResult.RESPONSE_OK, "Consumed", new GooglePurchaseTemplate { SKU = sku }));
    }
}
