/*
 * Relays OpenIAB's static billing events to the rest of the market code through a single shared
 * instance. The private constructor subscribes one private handler to each of eight
 * OpenIABEventManager events. Each handler re-raises the matching public event only when something
 * is subscribed to it. Create and Instance both build the instance lazily, so whichever is called
 * first starts the relay. Terminate detaches the handlers but leaves s_instance set, so later
 * calls to Create or Instance return the same detached object. Store calls Create in OnEnable,
 * subscribes to PurchaseSucceded in Start and calls Terminate in OnDisable.
 */
using UnityEngine;
using OnePF;
using System;

namespace Market
{
    class IAPListener
    {
        /// <summary>
        /// The single shared instance; nothing here ever clears it once it is built.
        /// </summary>
        private static IAPListener s_instance = null;
        public event Action BillingSupported;
        public event Action<string> BillingNotSupported;
        public event Action<Inventory> QueryInventorySucceded;
        public event Action<string> QueryInventoryFailed;
        public event Action<Purchase> PurchaseSucceded;
        public event Action<int, string> PurchaseFailed;
        public event Action<Purchase> ConsumePurchaseSucceded;
        public event Action<string> ConsumePurchaseFailed;
        /// <summary>
        /// Private so that only Create and Instance construct it. Every construction adds another
        /// set of handlers to the static OpenIABEventManager events.
        /// </summary>
        private IAPListener()
        {
            OpenIABEventManager.billingSupportedEvent += Billing_Supported;
            OpenIABEventManager.billingNotSupportedEvent += Billing_NotSupported;
            OpenIABEventManager.queryInventorySucceededEvent += Billing_QueryInventorySucceeded;
            OpenIABEventManager.queryInventoryFailedEvent += Billing_QueryInventoryFailed;
            OpenIABEventManager.purchaseSucceededEvent += Billing_PurchaseSucceeded;
            OpenIABEventManager.purchaseFailedEvent += Billing_PurchaseFailed;
            OpenIABEventManager.consumePurchaseSucceededEvent += Billing_ConsumePurchaseSucceeded;
            OpenIABEventManager.consumePurchaseFailedEvent += Billing_ConsumePurchaseFailed;
        }
        /// <summary>
        /// Builds the instance if none exists and does nothing otherwise; unlike Instance it
        /// returns nothing.
        /// </summary>
        public static void Create()
        {
            if (s_instance == null)
                s_instance = new IAPListener();
        }
        public static IAPListener Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new IAPListener();
                }
                return s_instance;
            }
        }
        /// <summary>
        /// Removes exactly the eight handlers the constructor added, which stops all forwarding.
        /// Subscribers to the public events stay attached but receive nothing afterwards.
        /// </summary>
        public void Terminate()
        {
            OpenIABEventManager.billingSupportedEvent -= Billing_Supported;
            OpenIABEventManager.billingNotSupportedEvent -= Billing_NotSupported;
            OpenIABEventManager.queryInventorySucceededEvent -= Billing_QueryInventorySucceeded;
            OpenIABEventManager.queryInventoryFailedEvent -= Billing_QueryInventoryFailed;
            OpenIABEventManager.purchaseSucceededEvent -= Billing_PurchaseSucceeded;
            OpenIABEventManager.purchaseFailedEvent -= Billing_PurchaseFailed;
            OpenIABEventManager.consumePurchaseSucceededEvent -= Billing_ConsumePurchaseSucceeded;
            OpenIABEventManager.consumePurchaseFailedEvent -= Billing_ConsumePurchaseFailed;
        }
        /// <summary>
        /// Every handler checks for null first, because raising an event with no subscribers would
        /// throw a NullReferenceException.
        /// </summary>
        private void Billing_Supported()
        {
            if (BillingSupported != null)
            {
                BillingSupported();
            }
        }
        private void Billing_NotSupported(string error)
        {
            if (BillingNotSupported != null)
            {
                BillingNotSupported(error);
            }
        }
        private void Billing_QueryInventorySucceeded(Inventory inventory)
        {
            if (QueryInventorySucceded != null)
            {
                QueryInventorySucceded(inventory);
            }
        }
        private void Billing_QueryInventoryFailed(string error)
        {
            if (QueryInventoryFailed != null)
            {
                QueryInventoryFailed(error);
            }
        }
        private void Billing_PurchaseSucceeded(Purchase purchase)
        {
            if (PurchaseSucceded != null)
            {
                PurchaseSucceded(purchase);
            }
        }
        /// <summary>
        /// Forwards the integer error code and the message unchanged.
        /// </summary>
        private void Billing_PurchaseFailed(int codError, string error)
        {
            if (PurchaseFailed != null)
            {
                PurchaseFailed(codError, error);
            }
        }
        private void Billing_ConsumePurchaseSucceeded(Purchase purchase)
        {
            if (ConsumePurchaseSucceded != null)
            {
                ConsumePurchaseSucceded(purchase);
            }
        }
        private void Billing_ConsumePurchaseFailed(string error)
        {
            if (ConsumePurchaseFailed != null)
            {
                ConsumePurchaseFailed(error);
            }
        }
    }
}
