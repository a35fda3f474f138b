/*
 * Bundles other items into one ticket, each entry a PackItem naming an item by string with a float
 * quantity. SetItems copies any sequence into a fixed array by enumerating it twice, once to count
 * and once to fill. The sequence must therefore yield the same items both times.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

namespace Market
{
    [System.Serializable]
    public class PackItem
    {
        /// <summary>
        /// Nothing here checks that this name matches a ticket or currency id.
        /// </summary>
        public string item;
        public float quantity;
    }
    [System.Serializable]
    public class TicketPack : Ticket
    {
        [SerializeField]
        protected PackItem[] m_items;

        public TicketPack(string id, string inapId, string name, string description, float quantity, IEnumerable<PackItem> items)
            : base(id, inapId, name, description, quantity)
        {
            SetItems(items);
        }
        public PackItem[] Items
        {
            get { return m_items; }
            set { SetItems(value); }
        }

        public void SetItems(IEnumerable<PackItem> items)
        {
            int count = 0;

            IEnumerator<PackItem> it = items.GetEnumerator();
            while (it.MoveNext())
            {
                count++;
            }

            m_items = new PackItem[count];

            count = 0;
            foreach (PackItem packItem in items)
            {
                m_items[count++] = packItem;
            }
        }
    }
}
