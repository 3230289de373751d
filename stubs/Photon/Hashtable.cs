// Stand-in for Photon3Unity3D's ExitGames.Client.Photon.Hashtable and PUN classic's ToStringFull extension, written for this project.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    /// Photon's Hashtable: a Dictionary of object keys whose indexer answers null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int x) : base(x) { }

        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

/// PUN's extension methods (only those the scripts call).
public static class Extensions
{
    /// The dictionary's content as "{key=value, key=value}" (nested dictionaries the same way).
    public static string ToStringFull(this IDictionary origin)
    {
        if (origin == null) return "null";
        var sb = new StringBuilder("{");
        IDictionaryEnumerator e = origin.GetEnumerator();
        while (e.MoveNext())
        {
            if (sb.Length > 1) sb.Append(", ");
            var nested = e.Value as IDictionary;
            sb.Append(e.Key).Append('=').Append(e.Value == null ? "null" : nested != null ? nested.ToStringFull() : e.Value.ToString());
        }
        return sb.Append('}').ToString();
    }
}
