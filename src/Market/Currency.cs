/*
 * Holds one named currency whose float stock is the only value saved. Node writes the stock as a
 * string under "Stock" and Parse reads it back. The id and name therefore come from the serialized
 * inspector data and never from the save file.
 */
using UnityEngine;
using SimpleJSON;


namespace Market
{
    [System.Serializable]
    public class Currency : IItemStorageable
    {
        [SerializeField]
        protected string m_id;
        [SerializeField]
        protected float m_stock;
        [SerializeField]
        protected string m_name;

        public Currency(string id, float stock, string name)
        {
            this.m_id = id;
            this.m_stock = stock;
            this.m_name = name;
        }
        public string Id
        {
            get { return m_id; }
            set { this.m_id = value; }
        }
        public float Stock
        {
            get { return m_stock; }
            set { this.m_stock = value; }
        }
        public string Name
        {
            get { return m_name; }
            set { this.m_name = value; }
        }
        public virtual JSONNode Node()
        {

            JSONClass node = new JSONClass();
            node["Stock"] = Stock.ToString();

            return node;
        }
        public virtual void Parse(JSONNode node)
        {
            // A null node leaves the current stock as it was.
            if (node == null)
                return;
            Stock = node["Stock"].AsFloat;

        }
    }
}
