using Stores.Scripts.Stores_base;

/// <summary>
/// The in-app store. Its only product is removing the ads.
/// </summary>
public static class Store
{
    public static event ED_Void OnStorePurchasedCallback;

    public static void ShowMainStore()
    {
        Purchaser._instance.BuyProduct(Purchaser.removeads);
    }

    public static void OnPurchased()
    {
        if (OnStorePurchasedCallback != null)
            OnStorePurchasedCallback();
    }
}
