// Stand-in for the SimpleJSON library. It covers only the members the game calls:
// JSONNode.Parse, the string and int indexers, Count, AsInt, the conversions to and from
// string, == / != against text or null, and ToString back to JSON. JsonDocument from
// System.Text.Json does the parsing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// One JSON value: an object, an array, a string, a number, true/false, null, or "missing",
    /// which is what reading an absent key or index gives. A missing node remembers where it was
    /// read from. When something is assigned to it, it creates itself there.
    /// </summary>
    public class JSONNode
    {
        private enum Kind
        {
            Missing,
            Null,
            String,
            Number,
            Bool,
            Object,
            Array
        }

        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        private Kind kind;
        private string text;            // String, Number and Bool only
        private List<string> keys;      // Object only, in the same order as items
        private List<JSONNode> items;   // Object values or Array elements
        private JSONNode parent;        // the container this node is stored in
        private JSONNode owner;         // Missing only: the node it was read from
        private string ownerKey;        // Missing only: the key it was read by (null if by index)
        private int ownerIndex;         // Missing only: the index it was read by

        private JSONNode(Kind kind, string text = null)
        {
            Become(kind);
            this.text = text;
        }

        private static JSONNode MissingFrom(JSONNode owner, string key, int index)
        {
            return new JSONNode(Kind.Missing) { owner = owner, ownerKey = key, ownerIndex = index };
        }

        /// <summary>Parses JSON text. Empty text gives a missing node; malformed JSON throws.</summary>
        public static JSONNode Parse(string json)
        {
            json = json == null ? string.Empty : json.TrimStart('\uFEFF');
            if (json.Trim().Length == 0)
            {
                return MissingFrom(null, null, -1);
            }
            using (JsonDocument document = JsonDocument.Parse(json, Options))
            {
                return FromElement(document.RootElement);
            }
        }

        private static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONNode obj = new JSONNode(Kind.Object);
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj.PutKey(property.Name, FromElement(property.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONNode array = new JSONNode(Kind.Array);
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Place(array.Count, FromElement(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return new JSONNode(Kind.String, element.GetString());
                case JsonValueKind.Number:
                    // Whole numbers without a decimal point, others in shortest round-trip form.
                    string number = element.TryGetInt64(out long whole)
                        ? whole.ToString(CultureInfo.InvariantCulture)
                        : element.TryGetDouble(out double real)
                            ? real.ToString("R", CultureInfo.InvariantCulture)
                            : element.GetRawText();
                    return new JSONNode(Kind.Number, number);
                case JsonValueKind.True:
                    return new JSONNode(Kind.Bool, "true");
                case JsonValueKind.False:
                    return new JSONNode(Kind.Bool, "false");
                default:
                    return new JSONNode(Kind.Null);
            }
        }

        private bool IsNullish => kind == Kind.Missing || kind == Kind.Null;

        private static bool IsMissing(JSONNode node) => node is not null && node.kind == Kind.Missing;

        /// <summary>Number of entries of an object or array; 0 for anything else.</summary>
        public int Count => items == null ? 0 : items.Count;

        /// <summary>Object entry by key; a missing node if absent or if this is no object.</summary>
        public JSONNode this[string key]
        {
            get
            {
                int i = kind == Kind.Object && key != null ? keys.IndexOf(key) : -1;
                return i >= 0 ? items[i] : MissingFrom(this, key, -1);
            }
            set
            {
                if (key != null && !IsMissing(value))
                {
                    PutKey(key, Adopt(value));
                }
            }
        }

        /// <summary>Array element, or an object's i-th value in key order; missing if out of range.</summary>
        public JSONNode this[int index]
        {
            get
            {
                bool inRange = items != null && index >= 0 && index < items.Count;
                return inRange ? items[index] : MissingFrom(this, null, index);
            }
            set
            {
                if (!IsMissing(value))
                {
                    SetIndex(index, Adopt(value));
                }
            }
        }

        /// <summary>A number or numeric string as int (0 otherwise). Setting it stores a number.</summary>
        public int AsInt
        {
            get
            {
                if (kind != Kind.String && kind != Kind.Number)
                {
                    return 0;
                }
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                {
                    return i;
                }
                bool isReal = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
                return isReal && d > int.MinValue - 1.0 && d < int.MaxValue + 1.0 ? (int)d : 0;
            }
            set
            {
                Become(Kind.Number);
                text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        // Turns this node, in place, into the given kind; a container starts out empty. A missing
        // node then stores itself where it was read from.
        private void Become(Kind newKind)
        {
            bool wasMissing = kind == Kind.Missing;
            for (int i = 0; i < Count; i++)
            {
                items[i].parent = null;
            }
            kind = newKind;
            text = null;
            keys = newKind == Kind.Object ? new List<string>() : null;
            items = newKind == Kind.Object || newKind == Kind.Array ? new List<JSONNode>() : null;
            if (wasMissing && owner is not null)
            {
                JSONNode from = owner;
                owner = null;
                if (ownerKey != null)
                {
                    from.PutKey(ownerKey, this);
                }
                else
                {
                    from.SetIndex(ownerIndex, this);
                }
            }
        }

        // Makes a null or missing node a container of the wanted kind. False if this node is
        // not of that kind after all, so it can't take the child.
        private bool Prepare(Kind wanted)
        {
            if (kind != wanted && IsNullish)
            {
                Become(wanted);
            }
            return kind == wanted;
        }

        // Stores an unattached child under a key, replacing an existing entry or after the last.
        private void PutKey(string key, JSONNode child)
        {
            if (Prepare(Kind.Object))
            {
                int i = keys.IndexOf(key);
                if (i < 0)
                {
                    i = keys.Count;
                    keys.Add(key);
                }
                Place(i, child);
            }
        }

        // Stores an unattached child at an index. On an object only an existing position can be
        // replaced; an array is padded with nulls up to the index.
        private void SetIndex(int index, JSONNode child)
        {
            if (index >= 0 && (kind == Kind.Object ? index < items.Count : Prepare(Kind.Array)))
            {
                while (items.Count < index)
                {
                    Place(items.Count, new JSONNode(Kind.Null));
                }
                Place(index, child);
            }
        }

        private void Place(int index, JSONNode child)
        {
            if (index < items.Count)
            {
                items[index].parent = null;
                items[index] = child;
            }
            else
            {
                items.Add(child);
            }
            child.parent = this;
        }

        // The node to store for an assigned value: JSON null for a null reference, and a copy of
        // a node that is already in a tree or is this node or one of its ancestors.
        private JSONNode Adopt(JSONNode value)
        {
            if (value is null)
            {
                return new JSONNode(Kind.Null);
            }
            bool copy = value.parent is not null;
            for (JSONNode n = this; !copy && n is not null; n = n.parent ?? n.owner)
            {
                copy = ReferenceEquals(n, value);
            }
            return copy ? value.Clone() : value;
        }

        private JSONNode Clone()
        {
            JSONNode copy = new JSONNode(kind, text);
            for (int i = 0; i < Count; i++)
            {
                copy.keys?.Add(keys[i]);
                copy.Place(i, items[i].Clone());
            }
            return copy;
        }

        /// <summary>A string node, or JSON null for a null string.</summary>
        public static implicit operator JSONNode(string value)
            => new JSONNode(value == null ? Kind.Null : Kind.String, value);

        /// <summary>The value as text; null for a missing node or JSON null; JSON for a container.</summary>
        public static explicit operator string(JSONNode node)
            => node is null || node.IsNullish ? null : node.text ?? node.ToString();

        /// <summary>
        /// Compares the value's text with a string or another value node. A missing node or
        /// JSON null equals null. Two objects or arrays are equal only if they are the same node.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (a is null)
            {
                return b is null || (b is JSONNode n && n.IsNullish);
            }
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public override bool Equals(object obj)
        {
            JSONNode other = obj as JSONNode;
            if (obj is null || (other is not null && other.IsNullish))
            {
                return IsNullish;
            }
            string otherText = other is not null ? other.text : obj as string;
            return ReferenceEquals(this, obj) || (text != null && text == otherText);
        }

        public override int GetHashCode()
            => IsNullish ? 0 : text != null ? text.GetHashCode() : base.GetHashCode();

        /// <summary>Compact JSON. A missing node writes as null.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        private void Write(StringBuilder sb)
        {
            if (kind == Kind.String)
            {
                WriteString(sb, text);
                return;
            }
            if (items == null)
            {
                sb.Append(text ?? "null");
                return;
            }
            sb.Append(keys != null ? '{' : '[');
            for (int i = 0; i < items.Count; i++)
            {
                sb.Append(i > 0 ? "," : string.Empty);
                if (keys != null)
                {
                    WriteString(sb, keys[i]);
                    sb.Append(':');
                }
                items[i].Write(sb);
            }
            sb.Append(keys != null ? '}' : ']');
        }

        // Escapes quotes, backslashes and control characters (as \uXXXX). Other characters,
        // Korean, Japanese and Chinese included, are written unchanged.
        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                }
                else
                {
                    sb.Append(c);
                }
            }
            sb.Append('"');
        }
    }
}
