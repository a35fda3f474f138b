/*
 * Holds one inventory item with an id, an optional IAP SKU, a float quantity and an equipped flag.
 * Node saves the flag and the quantity, and Parse restores them. Parse routes equipping through
 * Store.Instance, so Store's rule that only held items can be equipped still applies. Equality and
 * hashing use Id alone.
 */
using UnityEngine;
using SimpleJSON;

namespace Market
{
    [System.Serializable]
    public class Ticket : IItemStorageable
    {
        [SerializeField]
        protected string m_id;
        [SerializeField]
        protected string m_idIAP;
        [SerializeField]
        protected string m_description;
        [SerializeField]
        protected string m_name;
        /// <summary>
        /// Not serialized by Unity, so it starts false and is restored only from the save file
        /// through Parse.
        /// </summary>
        protected bool m_equipped;
        [SerializeField]
        protected float m_quantity;

        public Ticket(string id, string inapId, string name, string description, float quantity)
        {
            this.m_id = id;
            this.m_idIAP = inapId;
            this.m_quantity = quantity;
            this.m_description = description;
            this.m_name = name;
            this.m_equipped = false;

        }
        public string Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }
        public string IdIAP
        {
            get { return this.m_idIAP; }
            set { this.m_idIAP = value; }
        }
        public string Description
        {
            get { return this.m_description; }
            set { this.m_description = value; }
        }
        public string Name
        {
            get { return this.m_name; }
            set { this.m_name = value; }
        }
        public bool Equipped
        {
            get { return this.m_equipped; }
            set { this.m_equipped = value; }
        }
        public float Quantity
        {
            get { return this.m_quantity; }
            set { this.m_quantity = value; }
        }

        /// <summary>
        /// Any positive quantity counts as bought; TransactionGift uses this for its buy-once
        /// check.
        /// </summary>
        public virtual bool IsBought()
        {
            if (this.Quantity > 0) return true;
            else return false;
        }

        public virtual JSONNode Node()
        {
            JSONClass node = new JSONClass();
            node.Value = this.Id;
            node["Equipped"] = this.Equipped.ToString();
            node["Quantity"] = this.Quantity.ToString();

            return node;
        }
        /// <summary>
        /// Overwrites Quantity from the node. A false "Equipped" entry leaves the current flag as
        /// it is rather than clearing it. Equipping needs Store.Instance to be set and is refused
        /// if the loaded quantity is not positive.
        /// </summary>
        public virtual void Parse(JSONNode node)
        {
            if (node == null)
                return;
            bool equipped = false;
            float quantity = 0;

            equipped = node["Equipped"].AsBool;
            quantity = node["Quantity"].AsFloat;
            Quantity = quantity;
            if (equipped)
            {
                Store.Instance.Equip(this);
            }
        }
        /// <summary>
        /// True for any non-empty IdIAP. The skater, skateboard and power-up tickets copy their id
        /// into it, so all of them count as IAP items.
        /// </summary>
        public bool IsIAP()
        {
            if (this.m_idIAP.Length > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Two tickets with the same Id are equal whatever their type, quantity or flags.
        /// GetHashCode hashes Id, so it stays consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Ticket)
            {
                Ticket other = (Ticket)obj;
                return Id.Equals(other.Id);
            }
            else
                return base.Equals(obj);

        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }


    }
}
