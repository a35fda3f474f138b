// Stand-in for OpenIAB (OnePF's in-app billing plug-in, a billing service that is not rebuilt here).
// It answers unpaid: a purchase is answered with purchaseFailedEvent and a restore finds nothing.
// Only a test's own call to SucceedNextPurchase lets the next purchase through.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_SKIP
    }

    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
        public bool checkInventory;
        public Dictionary<string, string> storeKeys;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public Purchase(string sku)
        {
            Sku = sku;
        }

        public string Sku { get; private set; }

        public override string ToString()
        {
            return "Purchase " + Sku;
        }
    }

    public class Inventory
    {
        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>();
        }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;

        internal static void Purchased(Purchase purchase)
        {
            if (purchaseSucceededEvent != null)
                purchaseSucceededEvent(purchase);
        }

        internal static void PurchaseFailed(int code, string error)
        {
            if (purchaseFailedEvent != null)
                purchaseFailedEvent(code, error);
        }

        internal static void Consumed(Purchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
                consumePurchaseSucceededEvent(purchase);
        }

        internal static void Restored()
        {
            if (restoreSucceededEvent != null)
                restoreSucceededEvent();
        }
    }

    public static class OpenIAB
    {
        private static bool s_succeedNext;

        // a test's hook, not OpenIAB's: the next purchase goes through
        public static void SucceedNextPurchase()
        {
            s_succeedNext = true;
        }

        /// <summary>
        /// Empty here, whereas OpenIAB's init starts the billing service and answers with
        /// billingSupportedEvent or billingNotSupportedEvent; this stub never raises either.
        /// </summary>
        public static void init(Options options)
        {
        }

        /// <summary>
        /// Ignored here, whereas OpenIAB records the store's own SKU for the given one; purchases
        /// here always use the SKU as given.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void purchaseProduct(string sku)
        {
            if (s_succeedNext)
            {
                s_succeedNext = false;
                OpenIABEventManager.Purchased(new Purchase(sku));
            }
            else
            {
                Console.WriteLine("billing: purchase of " + sku + " not paid");
                OpenIABEventManager.PurchaseFailed(1, "not paid");
            }
        }

        /// <summary>
        /// Always succeeds here without checking the purchase, whereas OpenIAB can answer with
        /// consumePurchaseFailedEvent.
        /// </summary>
        public static void consumeProduct(Purchase purchase)
        {
            OpenIABEventManager.Consumed(purchase);
        }

        public static void restoreTransactions()
        {
            OpenIABEventManager.Restored();
        }

        public static void unbindService()
        {
        }
    }
}
