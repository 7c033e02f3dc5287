// Stand-in for the in-app store wrapper (GSSInAppPurchases). There is no store here: every
// purchase answers unpaid through the listener's PurchaseFailed.
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string sku);
    void PurchaseFailed(string sku);
}

public class GSSInAppPurchases
{
    public class SKU
    {
        public string ID;
    }

    public static GSSInAppPurchases instance = new GSSInAppPurchases();

    // Remove ads, unlock all levels, unlock all gangster levels.
    public SKU[] SKUS = { new SKU { ID = "remove_ads" }, new SKU { ID = "unlock_all_levels" }, new SKU { ID = "unlock_all_gangster_levels" } };

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("Store: " + id + " not paid");
        listener.PurchaseFailed(id);
    }
}
