using System;
using System.Collections.Generic;
using UnityEngine;

namespace garnotix.units
{
    /// <summary>
    /// Frame services for plain code: millisecond timers, a per-frame update event and the
    /// application pause event. Its GameObject is made (DontDestroyOnLoad) on first use, and made
    /// again if it was destroyed.
    /// </summary>
    public class GlobalManager : MonoBehaviour
    {
        /// <summary>Listeners of one event; a delegate is held once.</summary>
        public class EventList<D> where D : Delegate
        {
            readonly List<D> list = new List<D>();

            public void addEvent(D fn)
            {
                getInstance();
                if (!list.Contains(fn))
                {
                    list.Add(fn);
                }
            }

            public void removeEvent(D fn)
            {
                list.Remove(fn);
            }

            internal D[] items { get { return list.ToArray(); } }

            internal void clear() { list.Clear(); }
        }

        class Timer
        {
            public Action fn;
            public float ms;
            public int count;      // calls left; 0 = endless
            public bool isTimeout;
            public bool removed;
            public double elapsed;
        }

        static GlobalManager instance;
        static readonly List<Timer> timers = new List<Timer>();

        /// <summary>Called every frame.</summary>
        public static readonly EventList<Action> update = new EventList<Action>();
        /// <summary>Raised from OnApplicationPause; the message's args hold the bool.</summary>
        public static readonly EventList<Action<Message>> onApplicationPause = new EventList<Action<Message>>();
        /// <summary>Milliseconds of the last frame.</summary>
        public static int deltaTime;

        static void getInstance()
        {
            if (!instance)
            {
                GameObject go = new GameObject("GlobalManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GlobalManager>();
            }
        }

        /// <summary>Calls fn every ms milliseconds, count times (0: until removed).</summary>
        public static void setInterval(Action fn, int ms, int count = 0)
        {
            add(fn, ms, count, false);
        }

        /// <summary>Calls fn once after ms milliseconds.</summary>
        public static void setTimeout(Action fn, int ms)
        {
            add(fn, ms, 1, true);
        }

        public static void removeInterval(Action fn)
        {
            remove(fn, false);
        }

        public static void removeTimeout(Action fn)
        {
            remove(fn, true);
        }

        static void add(Action fn, int ms, int count, bool isTimeout)
        {
            getInstance();
            timers.Add(new Timer() { fn = fn, ms = ms, count = count, isTimeout = isTimeout });
        }

        static void remove(Action fn, bool isTimeout)
        {
            for (int i = timers.Count - 1; i >= 0; i--)
            {
                Timer t = timers[i];
                if (t.isTimeout == isTimeout && t.fn.Equals(fn))
                {
                    t.removed = true;
                    timers.RemoveAt(i);
                }
            }
        }

        static void call(Delegate fn, Action run)
        {
            try
            {
                run();
            }
            catch (Exception e)
            {
                LogManager.fail(fn.Method.Name, e);
            }
        }

        void Update()
        {
            if (!ReferenceEquals(this, instance))
            {
                return;
            }
            deltaTime = (int)(Time.deltaTime * 1000);
            foreach (Action fn in update.items)
            {
                call(fn, fn);
            }
            // Walks a copy: timers added by a callback start next frame, removed ones are skipped.
            foreach (Timer t in timers.ToArray())
            {
                if (t.removed)
                {
                    continue;
                }
                if (t.fn.Target is UnityEngine.Object target && !target)
                {
                    // its owner was destroyed
                    t.removed = true;
                    timers.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime * 1000.0;
                if (t.elapsed < t.ms)
                {
                    continue;
                }
                t.elapsed -= t.ms;
                if (t.count > 0 && --t.count == 0)
                {
                    t.removed = true;
                    timers.Remove(t);
                }
                call(t.fn, t.fn);
            }
        }

        void OnApplicationPause(bool paused)
        {
            Message msg = new Message() { type = "onApplicationPause", args = new object[] { paused } };
            foreach (Action<Message> fn in onApplicationPause.items)
            {
                call(fn, () => fn(msg));
            }
        }

        void OnDestroy()
        {
            // A destroyed manager (an engine reset) takes its timers and listeners with it.
            if (ReferenceEquals(this, instance))
            {
                timers.Clear();
                update.clear();
                onApplicationPause.clear();
            }
        }
    }
}
