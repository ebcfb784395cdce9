// Stand-in for SimpleJSON's JSONNode (the game reaches it as LitJson.JSONNode): a JSON tree whose leaves read as text or numbers; parsing is done by Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LitJson
{
    public class JSONNode : IEnumerable
    {
        internal enum NodeKind { Missing, Null, Leaf, Array, Object }

        internal NodeKind kind;
        internal string leafValue;          // raw text of a leaf ("12", "1.5", "abc", "true")
        internal bool leafIsNumber;
        internal bool leafIsBool;
        internal List<JSONNode> list;       // array items, or object values in key order
        internal List<string> keys;         // object keys, parallel to list
        // a missing node remembers where it would live, so that writing into it creates it there
        private JSONNode lazyParent;
        private string lazyKey;

        internal JSONNode(NodeKind kind)
        {
            this.kind = kind;
            if (kind == NodeKind.Array || kind == NodeKind.Object)
            {
                list = new List<JSONNode>();
            }
            if (kind == NodeKind.Object)
            {
                keys = new List<string>();
            }
        }

        internal static JSONNode Leaf(string value, bool isNumber = false, bool isBool = false)
        {
            JSONNode node = new JSONNode(NodeKind.Leaf);
            node.leafValue = value ?? string.Empty;
            node.leafIsNumber = isNumber;
            node.leafIsBool = isBool;
            return node;
        }

        internal static JSONNode NewArray() { return new JSONNode(NodeKind.Array); }

        internal static JSONNode NewObject() { return new JSONNode(NodeKind.Object); }

        private static JSONNode Missing(JSONNode parent, string key)
        {
            JSONNode node = new JSONNode(NodeKind.Missing);
            node.lazyParent = parent;
            node.lazyKey = key;
            return node;
        }

        private bool IsNullish { get { return kind == NodeKind.Missing || kind == NodeKind.Null; } }

        // A missing node that gets written into turns into an object/array and takes its place in its parent.
        private void Materialize(NodeKind asKind)
        {
            if (kind != NodeKind.Missing)
            {
                return;
            }
            kind = asKind;
            list = new List<JSONNode>();
            keys = asKind == NodeKind.Object ? new List<string>() : null;
            if (lazyParent != null)
            {
                JSONNode parent = lazyParent;
                lazyParent = null;
                if (lazyKey != null)
                {
                    parent[lazyKey] = this;
                }
                else
                {
                    parent.Add(this);
                }
            }
        }

        public virtual JSONNode this[string aKey]
        {
            get
            {
                if (kind == NodeKind.Object && aKey != null)
                {
                    int index = keys.IndexOf(aKey);
                    if (index >= 0)
                    {
                        return list[index];
                    }
                }
                if (kind == NodeKind.Object || kind == NodeKind.Missing)
                {
                    return Missing(this, aKey);
                }
                return Missing(null, null);
            }
            set
            {
                if (kind == NodeKind.Missing)
                {
                    Materialize(NodeKind.Object);
                }
                if (kind == NodeKind.Array)
                {
                    Add(value);
                    return;
                }
                if (kind != NodeKind.Object)
                {
                    return;
                }
                if (value == null || (value.kind == NodeKind.Missing && value.lazyParent == null))
                {
                    value = new JSONNode(NodeKind.Null);
                }
                int index = aKey == null ? -1 : keys.IndexOf(aKey);
                if (index >= 0)
                {
                    list[index] = value;
                }
                else
                {
                    keys.Add(aKey ?? string.Empty);
                    list.Add(value);
                }
            }
        }

        public virtual JSONNode this[int aIndex]
        {
            get
            {
                if ((kind == NodeKind.Array || kind == NodeKind.Object) && aIndex >= 0 && aIndex < list.Count)
                {
                    return list[aIndex];
                }
                if (kind == NodeKind.Array || kind == NodeKind.Missing)
                {
                    return Missing(this, null);
                }
                return Missing(null, null);
            }
            set
            {
                if (kind == NodeKind.Missing)
                {
                    Materialize(NodeKind.Array);
                }
                if (kind != NodeKind.Array && kind != NodeKind.Object)
                {
                    return;
                }
                if (value == null || (value.kind == NodeKind.Missing && value.lazyParent == null))
                {
                    value = new JSONNode(NodeKind.Null);
                }
                if (aIndex >= 0 && aIndex < list.Count)
                {
                    list[aIndex] = value;
                }
                else if (kind == NodeKind.Array)
                {
                    list.Add(value);
                }
            }
        }

        public virtual void Add(JSONNode aItem)
        {
            if (kind == NodeKind.Missing)
            {
                Materialize(NodeKind.Array);
            }
            if (kind == NodeKind.Object)
            {
                this[Guid.NewGuid().ToString()] = aItem;
                return;
            }
            if (kind != NodeKind.Array)
            {
                return;
            }
            if (aItem == null || (aItem.kind == NodeKind.Missing && aItem.lazyParent == null))
            {
                aItem = new JSONNode(NodeKind.Null);
            }
            list.Add(aItem);
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
            if (kind == NodeKind.Array)
            {
                Add(aItem);
                return;
            }
            this[aKey] = aItem;
        }

        public virtual int Count
        {
            get { return (kind == NodeKind.Array || kind == NodeKind.Object) ? list.Count : 0; }
        }

        public virtual int AsInt
        {
            get
            {
                if (kind != NodeKind.Leaf)
                {
                    return 0;
                }
                string text = leafValue.Trim();
                int intValue;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                {
                    return intValue;
                }
                double doubleValue;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
                {
                    return (int)doubleValue;
                }
                if (leafIsBool)
                {
                    return text == "true" ? 1 : 0;
                }
                return 0;
            }
        }

        public virtual float AsFloat
        {
            get
            {
                if (kind != NodeKind.Leaf)
                {
                    return 0f;
                }
                float floatValue;
                if (float.TryParse(leafValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
                {
                    return floatValue;
                }
                if (leafIsBool)
                {
                    return leafValue == "true" ? 1f : 0f;
                }
                return 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            if (kind == NodeKind.Array || kind == NodeKind.Object)
            {
                foreach (JSONNode child in list.ToArray())
                {
                    yield return child;
                }
            }
        }

        // Leaves give their raw text (so callers can Split it); arrays and objects give JSON text; missing nodes give "".
        public override string ToString()
        {
            switch (kind)
            {
                case NodeKind.Leaf:
                    return leafValue;
                case NodeKind.Array:
                case NodeKind.Object:
                    StringBuilder sb = new StringBuilder();
                    WriteJson(sb);
                    return sb.ToString();
                default:
                    return string.Empty;
            }
        }

        internal void WriteJson(StringBuilder sb)
        {
            switch (kind)
            {
                case NodeKind.Leaf:
                    if (leafIsNumber || leafIsBool)
                    {
                        sb.Append(leafValue);
                    }
                    else
                    {
                        sb.Append(Newtonsoft.Json.JsonConvert.ToString(leafValue));
                    }
                    break;
                case NodeKind.Array:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        list[i].WriteJson(sb);
                    }
                    sb.Append(']');
                    break;
                case NodeKind.Object:
                    sb.Append('{');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        sb.Append(Newtonsoft.Json.JsonConvert.ToString(keys[i]));
                        sb.Append(':');
                        list[i].WriteJson(sb);
                    }
                    sb.Append('}');
                    break;
                default:
                    sb.Append("null");
                    break;
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return Leaf(s);
        }

        public static implicit operator string(JSONNode d)
        {
            if (d is null)
            {
                return null;
            }
            return d.kind == NodeKind.Leaf ? d.leafValue : d.ToString();
        }

        // Equality: a missing node or a JSON null equals null; a leaf equals a string with its text
        // and a number with its numeric value; two nodes are equal when they are the same node or equal leaves.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            JSONNode bNode = b as JSONNode;
            bool aNull = a is null || a.IsNullish;
            bool bNull = b == null || (bNode is not null && bNode.IsNullish);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            if (a.kind != NodeKind.Leaf)
            {
                return false;
            }
            if (bNode is not null)
            {
                if (bNode.kind != NodeKind.Leaf)
                {
                    return false;
                }
                if (a.leafIsNumber && bNode.leafIsNumber)
                {
                    return NumericEquals(a.leafValue, bNode.leafValue);
                }
                return a.leafValue == bNode.leafValue;
            }
            if (b is string)
            {
                return a.leafValue == (string)b;
            }
            if (b is bool)
            {
                return a.leafValue == ((bool)b ? "true" : "false");
            }
            if (b is int || b is long || b is short || b is byte || b is uint || b is ulong || b is float || b is double || b is decimal)
            {
                return NumericEquals(a.leafValue, Convert.ToString(b, CultureInfo.InvariantCulture));
            }
            return false;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        private static bool NumericEquals(string x, string y)
        {
            decimal dx, dy;
            if (decimal.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                && decimal.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                return dx == dy;
            }
            double fx, fy;
            if (double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out fx)
                && double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out fy))
            {
                return fx == fy;
            }
            return x == y;
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return kind == NodeKind.Leaf ? leafValue.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
    }
}
