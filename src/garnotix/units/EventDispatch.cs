using System;
using System.Collections.Generic;

namespace garnotix.units
{
    /// <summary>
    /// Listeners by message type, each an Action or an Action&lt;T&gt;. dispatch(type) builds a T
    /// and hands it to applyCommand, which subclasses may override (TouchManager.TouchDispatch).
    /// </summary>
    public class EventDispatch<T> where T : Message, new()
    {
        public class Listener
        {
            /// <summary>True when obj is a Unity object whose destruction drops this listener.</summary>
            public bool checkObject;
            public object obj;
            public Delegate listener;

            public void invoke(T msg)
            {
                Action<T> withMsg = listener as Action<T>;
                if (withMsg != null)
                {
                    withMsg(msg);
                }
                else
                {
                    ((Action)listener)();
                }
            }

            internal bool isAlive
            {
                get { return !checkObject || (bool)(UnityEngine.Object)obj; }
            }
        }

        public class ListenerList
        {
            readonly List<Listener> list = new List<Listener>();

            /// <summary>Drops the listeners whose Unity target was destroyed.</summary>
            public void check()
            {
                list.RemoveAll(l => !l.isAlive);
            }

            /// <summary>A copy, so listeners may be added or removed while it is walked.</summary>
            public List<Listener> getList()
            {
                return new List<Listener>(list);
            }

            internal int indexOf(Delegate listener)
            {
                return list.FindIndex(l => l.listener.Equals(listener));
            }

            internal void add(Delegate listener)
            {
                UnityEngine.Object target = listener.Target as UnityEngine.Object;
                list.Add(new Listener() { listener = listener, checkObject = target != null, obj = target });
            }

            internal void remove(Delegate listener)
            {
                list.RemoveAll(l => l.listener.Equals(listener));
            }
        }

        readonly Dictionary<string, ListenerList> listeners = new Dictionary<string, ListenerList>();

        /// <summary>The listeners of that type, or null when none was ever added.</summary>
        public ListenerList getListener(string type)
        {
            ListenerList ls;
            listeners.TryGetValue(type, out ls);
            return ls;
        }

        public bool hasListener(string type, Action listener) { return has(type, listener); }
        public bool hasListener(string type, Action<T> listener) { return has(type, listener); }
        public void addListener(string type, Action listener) { add(type, listener); }
        public void addListener(string type, Action<T> listener) { add(type, listener); }
        /// <summary>A null listener removes every listener of that type.</summary>
        public void removeListener(string type, Action listener) { remove(type, listener); }
        public void removeListener(string type, Action<T> listener) { remove(type, listener); }

        public void dispatch(string type)
        {
            applyCommand(new T() { type = type });
        }

        /// <summary>Calls every live listener of msg.type in the order they were added.</summary>
        internal virtual void applyCommand(T msg)
        {
            ListenerList ls = getListener(msg.type);
            if (ls != null)
            {
                ls.check();
                foreach (Listener v in ls.getList())
                {
                    v.invoke(msg);
                }
            }
        }

        bool has(string type, Delegate listener)
        {
            ListenerList ls = getListener(type);
            return ls != null && ls.indexOf(listener) != -1;
        }

        void add(string type, Delegate listener)
        {
            ListenerList ls = getListener(type);
            if (ls == null)
            {
                ls = listeners[type] = new ListenerList();
            }
            ls.add(listener);
        }

        void remove(string type, Delegate listener)
        {
            if (listener == null)
            {
                listeners.Remove(type);
                return;
            }
            ListenerList ls = getListener(type);
            if (ls != null)
            {
                ls.remove(listener);
            }
        }
    }
}
