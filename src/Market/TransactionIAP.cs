/*
 * Runs one in-app purchase through OpenIAB. Excecute refuses a buy-once ticket that is already
 * bought; otherwise it subscribes to the shared IAPListener and asks OpenIAB to buy the ticket's
 * IAP id. Whichever listener event comes first unsubscribes both handlers, then either gives the
 * ticket through Store or raises Fail. Price and Exchange are fixed at 0 and null, since payment
 * happens outside the game's currencies.
 */
using UnityEngine;
using System;
using OnePF;

namespace Market
{
    public class TransactionIAP : ITransaction
    {
        public event TransactionHandler Success;
        public event TransactionHandler Fail;
        float m_quantity;
        Ticket m_ticket;
        bool m_buyOnce;

        public TransactionIAP(Ticket ticket, float quantity, Boolean buyOnce)
        {
            m_quantity = quantity;
            m_ticket = ticket;
            m_buyOnce = buyOnce;
        }
        public float Price { get { return 0; } set { } }
        public float Quantity { get { return m_quantity; } set { m_quantity = value; } }
        public Ticket Ticket { get { return m_ticket; } set { m_ticket = value; } }
        public Currency Exchange { get { return null; } set { } }
        public bool BuyOnce { get { return m_buyOnce; } set { m_buyOnce = value; } }

        public bool Excecute()
        {
            // A refused buy raises Fail at once and returns false; a true result means only that
            // the request was sent.
            if (BuyOnce && this.Ticket.IsBought())
            {
                if (Fail != null)
                {
                    Fail(this);
                }
                return false;
            }

            //the store answers through the listener
            IAPListener.Instance.PurchaseSucceded += IAP_PurchaseSucceded;
            IAPListener.Instance.PurchaseFailed += IAP_PurchaseFailed;
            OpenIAB.purchaseProduct(this.Ticket.IdIAP);
            return true;
        }

        private void StopListening()
        {
            IAPListener.Instance.PurchaseSucceded -= IAP_PurchaseSucceded;
            IAPListener.Instance.PurchaseFailed -= IAP_PurchaseFailed;
        }

        void IAP_PurchaseSucceded(Purchase obj)
        {
            StopListening();
            PurchaseSucceded(obj);
        }

        void IAP_PurchaseFailed(int codError, string error)
        {
            StopListening();
            Debug.Log("Purchase failed: " + error);
            if (Fail != null)
            {
                Fail(this);
            }
        }

        /// <summary>
        /// The base grants Quantity of the ticket through Store before raising Success; subclasses
        /// may override it.
        /// </summary>
        protected virtual void PurchaseSucceded(Purchase obj)
        {
            Store.Instance.Give(this.Ticket, Quantity);
            if (Success != null)
            {
                Success(this);
            }
        }
    }
}
