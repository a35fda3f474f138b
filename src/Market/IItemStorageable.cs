using SimpleJSON;

namespace Market
{
    /// <summary>
    /// For items stored as SimpleJSON nodes: Node builds one and Parse reads one back.
    /// </summary>
    public interface IItemStorageable
    {
        JSONNode Node();
        void Parse(JSONNode node);
    }
}
