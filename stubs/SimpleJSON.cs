// Stand-in for SimpleJSON (a JSON library): a small working replacement, written from what Market's
// save file needs: objects of strings, read and written. Numbers in the invariant culture; a key that
// is not there reads as null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return null; }
            set { }
        }

        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        public virtual void Add(string key, JSONNode item)
        {
        }

        public float AsFloat
        {
            get
            {
                float v;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
        }

        public int AsInt
        {
            // Truncates through AsFloat, so "3.7" reads as 3; SimpleJSON's AsInt parses an integer
            // and gives 0 for such text.
            get { return (int)AsFloat; }
        }

        public bool AsBool
        {
            get
            {
                bool v;
                // Text that is neither true nor false counts by its number here, so "yes" is
                // false; SimpleJSON counts any non-empty text as true.
                return bool.TryParse(Value, out v) ? v : AsInt != 0;
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        internal static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\');
                sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }

    public class JSONData : JSONNode
    {
        private string m_data;

        public JSONData(string data)
        {
            m_data = data;
        }

        public override string Value
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public override string ToString()
        {
            return Quote(m_data);
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> m_items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> item in m_items)
                {
                    if (item.Key == key)
                        return item.Value;
                }
                return null;
            }
            set { Add(key, value); }
        }

        public override void Add(string key, JSONNode item)
        {
            m_items.RemoveAll(i => i.Key == key);
            m_items.Add(new KeyValuePair<string, JSONNode>(key, item));
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, JSONNode> item in m_items)
                parts.Add(Quote(item.Key) + ":" + item.Value);
            return "{" + string.Join(",", parts) + "}";
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            int at = 0;
            return ParseValue(text, ref at);
        }

        private static JSONNode ParseValue(string s, ref int at)
        {
            SkipSpace(s, ref at);
            if (at >= s.Length)
                return null;
            if (s[at] == '{')
            {
                JSONClass node = new JSONClass();
                at++;
                SkipSpace(s, ref at);
                while (at < s.Length && s[at] != '}')
                {
                    string key = ParseString(s, ref at);
                    SkipSpace(s, ref at);
                    at++; // ':'
                    node.Add(key, ParseValue(s, ref at));
                    SkipSpace(s, ref at);
                    if (at < s.Length && s[at] == ',')
                        at++;
                    SkipSpace(s, ref at);
                }
                at++;
                return node;
            }
            if (s[at] == '"')
                return new JSONData(ParseString(s, ref at));
            int start = at;
            while (at < s.Length && ",}] \t\r\n".IndexOf(s[at]) < 0)
                at++;
            return new JSONData(s.Substring(start, at - start));
        }

        private static string ParseString(string s, ref int at)
        {
            StringBuilder sb = new StringBuilder();
            for (at++; at < s.Length && s[at] != '"'; at++)
            {
                if (s[at] == '\\')
                    at++;
                sb.Append(s[at]);
            }
            at++;
            return sb.ToString();
        }

        private static void SkipSpace(string s, ref int at)
        {
            while (at < s.Length && char.IsWhiteSpace(s[at]))
                at++;
        }
    }
}
