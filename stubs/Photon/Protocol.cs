// Stand-in for the Photon wire protocol: message framing and typed values, shared by stubs/Photon and stubs/Server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ExitGames.Client.Photon
{
    // Little-endian throughout (BinaryWriter). A message is an int32 payload length, then the payload:
    // kind byte, then Init: app name; Request: code byte, parameters; Response: code byte, int16 return code,
    // debug message, parameters; Event: code byte, parameters. Name, debug message and parameters
    // (a Dictionary<byte,object>) are written as values.
    // A value is a type descriptor (one tag byte; Dictionary adds its key and value descriptors) and then its body.
    public static class Protocol
    {
        public const byte Init = 0, Request = 1, Response = 2, Event = 3;

        public class Message
        {
            public byte Kind, Code;
            public short ReturnCode;
            public string Text;
            public Dictionary<byte, object> Parameters;
        }

        // Tag = index; 0 is null, 14 (object) only appears as a Dictionary type argument.
        static readonly Type[] Types =
        {
            null, typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double),
            typeof(string), typeof(byte[]), typeof(int[]), typeof(object[]), typeof(ArrayList), typeof(Hashtable), typeof(object)
        };
        const byte DictionaryTag = 15;

        public static void WriteMessage(Stream stream, Message m)
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            w.Write(m.Kind);
            if (m.Kind == Init)
                WriteValue(w, m.Text);
            else
            {
                w.Write(m.Code);
                if (m.Kind == Response)
                {
                    w.Write(m.ReturnCode);
                    WriteValue(w, m.Text);
                }
                WriteValue(w, m.Parameters);
            }
            w.Flush();
            stream.Write(BitConverter.GetBytes((int)body.Length));
            stream.Write(body.GetBuffer(), 0, (int)body.Length);
            stream.Flush();
        }

        // Returns null when the stream ends before a message starts.
        public static Message ReadMessage(Stream stream)
        {
            var head = new byte[4];
            if (stream.ReadAtLeast(head, 4, false) < 4)
                return null;
            var body = new byte[BitConverter.ToInt32(head)];
            stream.ReadExactly(body);
            var r = new BinaryReader(new MemoryStream(body));
            var m = new Message { Kind = r.ReadByte() };
            if (m.Kind == Init)
                m.Text = (string)ReadValue(r);
            else
            {
                m.Code = r.ReadByte();
                if (m.Kind == Response)
                {
                    m.ReturnCode = r.ReadInt16();
                    m.Text = (string)ReadValue(r);
                }
                m.Parameters = (Dictionary<byte, object>)ReadValue(r) ?? new Dictionary<byte, object>();
            }
            return m;
        }

        public static void WriteValue(BinaryWriter w, object v)
        {
            if (v == null)
            {
                w.Write((byte)0);
                return;
            }
            WriteType(w, v.GetType());
            switch (v)
            {
                case bool x: w.Write(x); break;
                case byte x: w.Write(x); break;
                case short x: w.Write(x); break;
                case int x: w.Write(x); break;
                case long x: w.Write(x); break;
                case float x: w.Write(x); break;
                case double x: w.Write(x); break;
                case string x: w.Write(x); break;
                case byte[] x: w.Write(x.Length); w.Write(x); break;
                case int[] x: w.Write(x.Length); foreach (int i in x) w.Write(i); break;
                case IList x: w.Write(x.Count); foreach (object o in x) WriteValue(w, o); break;
                case IDictionary x:
                    w.Write(x.Count);
                    foreach (DictionaryEntry e in x)
                    {
                        WriteValue(w, e.Key);
                        WriteValue(w, e.Value);
                    }
                    break;
            }
        }

        public static object ReadValue(BinaryReader r)
        {
            Type t = ReadType(r);
            if (t == null) return null;
            if (t == typeof(bool)) return r.ReadBoolean();
            if (t == typeof(byte)) return r.ReadByte();
            if (t == typeof(short)) return r.ReadInt16();
            if (t == typeof(int)) return r.ReadInt32();
            if (t == typeof(long)) return r.ReadInt64();
            if (t == typeof(float)) return r.ReadSingle();
            if (t == typeof(double)) return r.ReadDouble();
            if (t == typeof(string)) return r.ReadString();
            int n = r.ReadInt32();
            if (t == typeof(byte[])) return r.ReadBytes(n);
            if (t == typeof(int[]))
            {
                var a = new int[n];
                for (int i = 0; i < n; i++) a[i] = r.ReadInt32();
                return a;
            }
            if (t == typeof(object[]))
            {
                var a = new object[n];
                for (int i = 0; i < n; i++) a[i] = ReadValue(r);
                return a;
            }
            if (t == typeof(ArrayList))
            {
                var l = new ArrayList(n);
                for (int i = 0; i < n; i++) l.Add(ReadValue(r));
                return l;
            }
            var d = (IDictionary)Activator.CreateInstance(t); // Hashtable or Dictionary<K,V>
            for (int i = 0; i < n; i++)
            {
                object key = ReadValue(r);
                d.Add(key, ReadValue(r));
            }
            return d;
        }

        static void WriteType(BinaryWriter w, Type t)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                w.Write(DictionaryTag);
                WriteType(w, t.GetGenericArguments()[0]);
                WriteType(w, t.GetGenericArguments()[1]);
                return;
            }
            // Only the types in the Types table and Dictionary<,> get a tag, so a string[] throws
            // here; Photon's serializer also accepts such arrays and custom types registered with
            // the peer.
            int tag = Array.IndexOf(Types, t);
            if (tag < 1)
                throw new NotSupportedException("Photon cannot serialize type " + t);
            w.Write((byte)tag);
        }

        static Type ReadType(BinaryReader r)
        {
            byte tag = r.ReadByte();
            if (tag == DictionaryTag)
                return typeof(Dictionary<,>).MakeGenericType(ReadType(r), ReadType(r));
            if (tag >= Types.Length)
                throw new InvalidDataException("unknown type tag " + tag);
            return Types[tag];
        }
    }
}
