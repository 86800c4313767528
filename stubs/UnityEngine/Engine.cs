// Stand-in for UnityEngine (Unity engine API): the frame loop, messages by reflection, invokes, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Runs one frame of 1/30 s.
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
            bool any = true;
            while (any)
            {
                any = false;
                for (int i = 0; i < behaviours.Count; i++)
                    if (NeedsStart(behaviours[i])) { any = true; RunStart(behaviours[i]); }
            }
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                if (!b.started) { RunStart(b); if (b.destroyed || !b.isActiveAndEnabled) continue; }
                Call(b, "Update");
            }
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) Step(c);
            coroutines.RemoveAll(c => c.done);
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
            gameObjects.RemoveAll(g => g.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            Input.EndFrame();
        }

        // Sends OnApplicationPause(paused) to every live behaviour.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.gameObject.inScene && !b.destroyed) Call(b, "OnApplicationPause", paused);
        }

        // Destroys every GameObject at once and clears all engine state; time restarts.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed && go.transform._parent is null) DestroyTree(go);
            gameObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            Resources.registry.Clear();
            Input.Clear();
            Screen.Reset();
            Time.frameCount = 0;
            Time.time = 0;
        }

        static bool NeedsStart(MonoBehaviour b) => !b.started && !b.destroyed && b.isActiveAndEnabled;

        static void RunStart(MonoBehaviour b)
        {
            b.started = true;
            Call(b, "Start");
        }

        static void RunInvokes()
        {
            float now = Time.time + 1e-4f;
            foreach (Invocation inv in invokes.Where(i => now >= i.due).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(inv) || inv.owner.destroyed) continue;
                if (!Call(inv.owner, inv.method))
                    Console.Out.WriteLine("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // Message lookup: by name, public or private, walking base types; cached per type.
        static readonly Dictionary<(Type, string, bool), (MethodInfo m, Type arg)> methods = new Dictionary<(Type, string, bool), (MethodInfo, Type)>();

        static (MethodInfo m, Type arg) Find(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var found)) return found;
            MethodInfo best = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(flags))
                {
                    int count = mi.GetParameters().Length;
                    if (mi.Name != name || count > 1 || mi.IsGenericMethodDefinition) continue;
                    if (best == null || count == (withArg ? 1 : 0)) best = mi;
                }
            Type arg = best != null && best.GetParameters().Length == 1 ? best.GetParameters()[0].ParameterType : null;
            return methods[(type, name, withArg)] = (best, arg);
        }

        // Calls a message; exceptions are printed like Unity logs them. Returns false when there is no such method.
        internal static bool Call(MonoBehaviour b, string name, object value = null)
        {
            var (m, arg) = Find(b.GetType(), name, value != null);
            if (m == null) return false;
            object[] args = arg == null ? null : new[] { value ?? (arg.IsValueType ? Activator.CreateInstance(arg) : null) };
            try
            {
                // Any message that returns IEnumerator runs as a coroutine here, Update included,
                // which Unity refuses to run as a coroutine.
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            string stack = e.StackTrace;
            // Only the first stack-trace line is printed, where Unity's log carries the whole
            // trace.
            if (stack != null) Console.Out.WriteLine(stack.Split('\n')[0].Trim());
        }

        // Runs a coroutine until its next yield.
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); c.done = true; break; }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (e.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.Wait(e.Current);
                break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, b)) c.done = true;
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            // Destroying a Transform is silently ignored below, where Unity logs an error instead.
            if (o is GameObject go) DestroyTree(go);
            else if (o is Transform) return;
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    StopCoroutines(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // Destroys a GameObject with its children: OnDisable (active ones), then OnDestroy (awoken ones).
        static void DestroyTree(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b)
                    {
                        if (active && b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
                        StopCoroutines(b);
                    }
            }
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            root.transform._parent?._children.Remove(root.transform);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.transform._children) Collect(t.gameObject, all);
        }
    }

    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public float due;
    }
}
