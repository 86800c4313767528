// Stand-in for UnityEngine (Unity engine API): Object base, Unity null test, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string _name;

        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object compares equal to null and tests false.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // Deep copy of a GameObject tree (or the tree of a Component); references into the tree point at the copies.
        public static Object Instantiate(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root is null)
            {
                Object copy = original.Copy();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var order = new List<Object>();
            Collect(root, map, order);
            foreach (Object o in order) Remap(o, map);
            foreach (Object o in order) o.OnCloned();
            var rootCopy = (GameObject)map[root];
            rootCopy.transform._parent = null;
            rootCopy.name = root.name + "(Clone)";
            if (rootCopy.activeInHierarchy) rootCopy.ActivationChanged(true);
            return map[original];
        }

        /// <summary>
        /// MemberwiseClone copies every field, serialized or not, and leaves non-Unity reference
        /// fields such as lists shared with the original, apart from the remapping below. Unity
        /// clones through serialization, so a copy gets its own serialized collections and
        /// initializer values for non-serialized fields.
        /// </summary>
        internal Object Copy() => (Object)MemberwiseClone();

        // Resets engine state of a fresh copy.
        internal virtual void OnCloned()
        {
            id = ++nextId;
            destroyed = false;
        }

        static void Collect(GameObject go, Dictionary<Object, Object> map, List<Object> order)
        {
            map[go] = go.Copy();
            order.Add(map[go]);
            foreach (Component c in go.components)
            {
                map[c] = c.Copy();
                order.Add(map[c]);
            }
            foreach (Transform t in go.transform._children) Collect(t.gameObject, map, order);
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] RefFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        // Points fields (and List<T>/T[] of Unity objects) that reference the original tree at the copies.
        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in RefFields(o.GetType()))
            {
                object v = f.GetValue(o);
                if (v is Object u)
                {
                    if (map.TryGetValue(u, out Object copy)) f.SetValue(o, copy);
                }
                else if (v is Array a)
                {
                    if (a.Rank != 1 || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || !Any(a, map)) continue;
                    var n = (Array)a.Clone();
                    for (int i = 0; i < n.Length; i++) n.SetValue(MapOne(n.GetValue(i), map), i);
                    f.SetValue(o, n);
                }
                else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)
                    && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]) && Any(l, map))
                {
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) n.Add(MapOne(e, map));
                    f.SetValue(o, n);
                }
            }
        }

        static bool Any(IList l, Dictionary<Object, Object> map)
        {
            foreach (object e in l)
                if (e is Object u && map.ContainsKey(u)) return true;
            return false;
        }

        static object MapOne(object e, Dictionary<Object, Object> map) =>
            e is Object u && map.TryGetValue(u, out Object copy) ? copy : e;

        // Deferred to the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps only root GameObjects alive this way and ignores a child with a warning;
            // this stub marks the root of the target's hierarchy instead.
            if (!(go is null)) go.transform.root.gameObject.dontDestroy = true;
        }

        // Objects of active GameObjects (GameObjects and components), in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Unity promises no order for these results; this stub returns them in creation order.
            var found = new List<T>();
            foreach (GameObject go in Engine.gameObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }
}
