// Stand-in for the game's server: the operator's value literals, read from command lines and printed back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ALMETRA.Operations;

namespace Server
{
    // Reads one command line: words, tokens, values (5 int, 5b byte, 5s short, 5L long, 1.5 double, 1.5f float,
    // "text", true, false, null, [a, b] ArrayList, int[..] byte[..] object[..], {Key: v} Hashtable,
    // Dictionary<K,V>{k: v}) and Param=value pairs.
    class Parser
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>
        {
            ["bool"] = typeof(bool), ["byte"] = typeof(byte), ["short"] = typeof(short), ["int"] = typeof(int),
            ["long"] = typeof(long), ["float"] = typeof(float), ["double"] = typeof(double), ["string"] = typeof(string),
            ["object"] = typeof(object), ["ArrayList"] = typeof(ArrayList), ["Hashtable"] = typeof(Hashtable),
            ["byte[]"] = typeof(byte[]), ["int[]"] = typeof(int[]), ["object[]"] = typeof(object[]),
        };

        readonly string s;
        int pos;

        public Parser(string line) { s = line; }

        public bool AtEnd { get { SkipSpace(); return pos >= s.Length; } }

        // The rest of the line, leading blanks skipped.
        public string Rest()
        {
            SkipSpace();
            string r = s.Substring(pos);
            pos = s.Length;
            return r;
        }

        // The next run of non-blank characters.
        public string Token()
        {
            SkipSpace();
            int start = pos;
            while (pos < s.Length && !char.IsWhiteSpace(s[pos])) pos++;
            if (pos == start) throw Error("word expected");
            return s.Substring(start, pos - start);
        }

        // Param=value ... up to the end of the line.
        public Dictionary<byte, object> Pairs()
        {
            var d = new Dictionary<byte, object>();
            while (!AtEnd)
            {
                byte key = Param(Word());
                Expect('=');
                d[key] = Value();
            }
            return d;
        }

        public object Value()
        {
            SkipSpace();
            if (pos >= s.Length) throw Error("value expected");
            char c = s[pos];
            if (c == '"') return String();
            if (c == '[') return new ArrayList(List());
            if (c == '{') return Entries(new Hashtable(), typeof(object), typeof(object));
            if (c == '-' || char.IsDigit(c)) return Number();
            if (!char.IsLetter(c)) throw Error("value expected");
            int start = pos;
            string w = Word();
            if (w == "null") return null;
            if (w == "true") return true;
            if (w == "false") return false;
            if (pos < s.Length && s[pos] == '[' && Types.TryGetValue(w + "[]", out Type t))
            {
                Type e = t.GetElementType();
                List<object> items = List();
                var a = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Coerce(items[i], e), i);
                return a;
            }
            if (w != "Dictionary") throw Error("unknown word " + w);
            pos = start;
            t = TypeName();
            return Entries((IDictionary)Activator.CreateInstance(t), t.GetGenericArguments()[0], t.GetGenericArguments()[1]);
        }

        List<object> List()
        {
            Expect('[');
            var items = new List<object>();
            if (Accept(']')) return items;
            do items.Add(Value()); while (Accept(','));
            Expect(']');
            return items;
        }

        IDictionary Entries(IDictionary d, Type keyType, Type valueType)
        {
            Expect('{');
            if (Accept('}')) return d;
            do
            {
                object key = Key();
                Expect(':');
                d[Coerce(key, keyType)] = Coerce(Value(), valueType);
            }
            while (Accept(','));
            Expect('}');
            return d;
        }

        // A ParameterCode name is its byte; anything else is a literal.
        object Key()
        {
            SkipSpace();
            if (pos < s.Length && char.IsLetter(s[pos]))
            {
                int start = pos;
                string w = Word();
                if (w != "null" && w != "true" && w != "false") return Param(w);
                pos = start;
            }
            return Value();
        }

        Type TypeName()
        {
            string w = Word();
            if (w == "Dictionary")
            {
                Expect('<');
                Type k = TypeName();
                Expect(',');
                Type v = TypeName();
                Expect('>');
                return typeof(Dictionary<,>).MakeGenericType(k, v);
            }
            if (pos + 1 < s.Length && s[pos] == '[' && s[pos + 1] == ']')
            {
                pos += 2;
                w += "[]";
            }
            if (!Types.TryGetValue(w, out Type t)) throw Error("unknown type or word " + w);
            return t;
        }

        object Number()
        {
            int start = pos;
            pos++;
            while (pos < s.Length && (char.IsDigit(s[pos]) || ".eE".IndexOf(s[pos]) >= 0
                || (s[pos] == '-' || s[pos] == '+') && (s[pos - 1] == 'e' || s[pos - 1] == 'E')))
                pos++;
            string n = s.Substring(start, pos - start);
            char suffix = pos < s.Length ? s[pos] : ' ';
            if ("bsLf".IndexOf(suffix) >= 0) pos++;
            if (pos < s.Length && char.IsLetterOrDigit(s[pos])) throw Error("bad number");
            switch (suffix)
            {
                case 'b': return byte.Parse(n, Inv);
                case 's': return short.Parse(n, Inv);
                case 'L': return long.Parse(n, Inv);
                case 'f': return float.Parse(n, Inv);
            }
            return n.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0 ? double.Parse(n, Inv) : (object)int.Parse(n, Inv);
        }

        string String()
        {
            var b = new StringBuilder();
            pos++;
            while (true)
            {
                if (pos >= s.Length) throw Error("unterminated string");
                char c = s[pos++];
                if (c == '"') return b.ToString();
                if (c == '\\' && pos < s.Length)
                {
                    c = s[pos++];
                    c = c == 'n' ? '\n' : c == 't' ? '\t' : c;
                }
                b.Append(c);
            }
        }

        string Word()
        {
            SkipSpace();
            int start = pos;
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) pos++;
            if (pos == start) throw Error("name expected");
            return s.Substring(start, pos - start);
        }

        byte Param(string name)
        {
            if (!Enum.TryParse(name, out ParameterCode p)) throw Error("unknown ParameterCode " + name);
            return (byte)p;
        }

        object Coerce(object v, Type t)
        {
            if (v == null || t == typeof(object) || t.IsInstanceOfType(v)) return v;
            if (v is IConvertible && t.IsPrimitive) return Convert.ChangeType(v, t, Inv);
            throw Error(Literal.Format(v) + " is not a " + Literal.TypeName(t));
        }

        bool Accept(char c)
        {
            SkipSpace();
            if (pos < s.Length && s[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        void Expect(char c)
        {
            if (!Accept(c)) throw Error("'" + c + "' expected");
        }

        void SkipSpace()
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        FormatException Error(string message) => new FormatException(message + " at column " + (pos + 1));

        public static string TypeNameOf(Type t) => Types.FirstOrDefault(e => e.Value == t).Key;
    }

    // Prints values in the literal syntax the operator types, so a printed value can be typed back.
    static class Literal
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string Format(object v)
        {
            switch (v)
            {
                case null: return "null";
                case bool x: return x ? "true" : "false";
                case byte x: return x + "b";
                case short x: return x + "s";
                case int x: return x.ToString(Inv);
                case long x: return x + "L";
                case float x: return x.ToString("R", Inv) + "f";
                case double x:
                    string d = x.ToString("R", Inv);
                    return d.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) >= 0 ? d : d + ".0";
                case string x: return "\"" + x.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
                case byte[] x: return "byte[" + string.Join(", ", x) + "]";
                case int[] x: return "int[" + string.Join(", ", x) + "]";
                case object[] x: return "object[" + string.Join(", ", x.Select(Format)) + "]";
                case ArrayList x: return "[" + string.Join(", ", x.Cast<object>().Select(Format)) + "]";
                case IDictionary x:
                    var entries = new List<string>();
                    foreach (DictionaryEntry e in x) entries.Add(Key(e.Key) + ": " + Format(e.Value));
                    return (x is Hashtable ? "" : TypeName(x.GetType())) + "{" + string.Join(", ", entries) + "}";
            }
            return v.ToString();
        }

        // Byte keys that are ParameterCode values print as their names.
        static string Key(object k) =>
            k is byte b && Enum.IsDefined(typeof(ParameterCode), b) ? ((ParameterCode)b).ToString() : Format(k);

        public static string TypeName(Type t)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return "Dictionary<" + TypeName(t.GetGenericArguments()[0]) + "," + TypeName(t.GetGenericArguments()[1]) + ">";
            return Parser.TypeNameOf(t) ?? t.Name;
        }
    }
}
