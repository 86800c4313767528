using System.Collections;
using System.Text;
using UnityEngine;

namespace garnotix.units
{
    /// <summary>
    /// Leveled logging: each call writes one Debug.Log line "[level] a b c"; lists among the
    /// arguments are written item by item, an exception as its type, message and throwing line.
    /// </summary>
    public static class LogManager
    {
        public static void debug(params object[] args) { log("debug", args); }
        public static void info(params object[] args) { log("info", args); }
        public static void warn(params object[] args) { log("warn", args); }
        public static void fail(params object[] args) { log("fail", args); }

        static void log(string level, object[] args)
        {
            StringBuilder sb = new StringBuilder("[" + level + "]");
            append(sb, args);
            Debug.Log(sb.ToString());
        }

        static void append(StringBuilder sb, IList args)
        {
            if (args == null)
            {
                sb.Append(" null");
                return;
            }
            foreach (object a in args)
            {
                if (a is IList list)
                {
                    append(sb, list);
                }
                else if (a is System.Exception e)
                {
                    // type, message and the line that threw, kept on one line
                    string at = e.StackTrace == null ? string.Empty : " " + e.StackTrace.Split('\n')[0].Trim();
                    sb.Append(' ').Append(e.GetType().Name).Append(": ").Append(e.Message).Append(at);
                }
                else
                {
                    sb.Append(' ').Append(a == null ? "null" : a.ToString());
                }
            }
        }
    }
}
