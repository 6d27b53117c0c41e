// Stand-in for the Photon client with no server (ExitGames.Client.Photon): the property table.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's property table: reading a missing key gives null instead of throwing.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        public Hashtable(int capacity) : base(capacity) { }

        public Hashtable(IDictionary<object, object> other) : base(other) { }

        public new object this[object key]
        {
            get { return TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }

        public void AddOrSet(object key, object value) { this[key] = value; }

        public override string ToString() { return this.ToStringFull(); }
    }

    public static class Extensions
    {
        /// <summary>Sets or removes (null value) each entry of addHash in target.</summary>
        public static void Merge(this IDictionary target, IDictionary addHash)
        {
            if (addHash == null || target.Equals(addHash)) return;
            foreach (object key in addHash.Keys) target[key] = addHash[key];
        }

        /// <summary>Lists every key and value, nested tables and arrays included.</summary>
        public static string ToStringFull(this IDictionary origin)
        {
            if (origin == null) return "null";
            return "{" + string.Join(", ", origin.Keys.Cast<object>().Select(k => Describe(k) + "=" + Describe(origin[k]))) + "}";
        }

        public static string ToStringFull(this Hashtable origin) { return ToStringFull((IDictionary)origin); }

        private static string Describe(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "\"" + s + "\"";
                case IDictionary d: return d.ToStringFull();
                case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Describe)) + "]";
                default: return "(" + value.GetType().Name + ")" + value;
            }
        }
    }
}
