/*
 * Carries out a purchase paid in a store currency. Excecute first rejects a buy-once Ticket that
 * is already bought, then asks Store.Instance.Take for Price of Exchange. Only when both pass does
 * it give Quantity of Ticket and raise Success. Otherwise nothing is given, Fail is raised and
 * false is returned.
 */
using UnityEngine;
using System;

namespace Market
{
    public class TransactionVirtual : ITransaction
    {
        public event TransactionHandler Success;
        public event TransactionHandler Fail;
        float m_price;
        float m_quantity;
        Ticket m_ticket;
        Currency m_exchange;
        bool m_buyOnce;

        public TransactionVirtual(float price, float quantity, Ticket ticket, Currency exchange, Boolean buyOnce)
        {
            m_price = price;
            m_quantity = quantity;
            m_ticket = ticket;
            m_exchange = exchange;
            m_buyOnce = buyOnce;
        }
        public float Price { get { return m_price; } set { m_price = value; } }
        public float Quantity { get { return m_quantity; } set { m_quantity = value; } }
        public Ticket Ticket { get { return m_ticket; } set { m_ticket = value; } }
        public Currency Exchange { get { return m_exchange; } set { m_exchange = value; } }
        public bool BuyOnce { get { return m_buyOnce; } set { m_buyOnce = value; } }

        public bool Excecute()
        {
            // The || short-circuits, so a buy-once ticket that is already bought fails before Take
            // runs, and no currency is taken for it.
            if ((BuyOnce && this.Ticket.IsBought()) || !Store.Instance.Take(this.Exchange, Price))
            {
                if (Fail != null)
                {
                    Fail(this);
                }
                return false;
            }

            Store.Instance.Give(this.Ticket, Quantity);
            if (Success != null)
            {
                Success(this);
            }
            return true;
        }
    }
}
