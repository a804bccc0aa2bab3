/*
 * Starts a purchase through Billing and handles its result. An unpaid result is only logged. A
 * paid remove-ads product sets the RemoveAds flag and hides the ads. Every paid product then
 * raises the store's purchased event.
 */
using UnityEngine;

namespace Stores.Scripts.Stores_base
{
    /// <summary>
    /// Buys products through the platform's billing. A paid "removeads" is recorded as "RemoveAds".
    /// </summary>
    public class Purchaser : MonoBehaviour
    {
        public static Purchaser _instance;

        public static string removeads = "removeads";

        void Awake()
        {
            // The first instance stays the shared one, and later copies are not registered.
            if (_instance == null)
                _instance = this;
        }

        public void BuyProduct(string productId)
        {
            Billing.Purchase(productId, OnPurchaseResult);
        }

        private void OnPurchaseResult(string productId, bool paid)
        {
            if (!paid)
            {
                Debug.Log("Purchase not paid: " + productId);
                return;
            }
            if (productId == removeads)
            {
                PlayerPrefs.SetInt("RemoveAds", 1);
                PlayerPrefs.Save();
                WJUtils.HideAds();
            }
            Store.OnPurchased();
        }
    }
}
