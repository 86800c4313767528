// Stand-in for UnityEngine (Unity engine API): GameObject tree, activation, components, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true, asset, dontDestroy;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            _transform = new Transform();
            Attach(_transform);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        // A registered prefab (asset) root is outside the scene: never active.
        public bool activeInHierarchy
        {
            get
            {
                Transform p = _transform._parent;
                return _activeSelf && (p is null ? !asset : p.gameObject.activeInHierarchy);
            }
        }

        internal bool inScene => !destroyed && !_transform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) ActivationChanged(!was);
        }

        // Awake (first time) + OnEnable, or OnDisable, down the tree for objects whose activeInHierarchy flipped.
        internal void ActivationChanged(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed || activeInHierarchy != on) continue;
                if (on)
                {
                    if (!b.awoken) { b.awoken = true; Engine.Call(b, "Awake"); }
                    if (b.enabled && activeInHierarchy && !b.destroyed) Engine.Call(b, "OnEnable");
                }
                else
                {
                    if (b.awoken && b.enabled) Engine.Call(b, "OnDisable");
                    Engine.StopCoroutines(b);
                }
            }
            foreach (Transform t in _transform._children.ToArray())
                if (t.gameObject._activeSelf && !t.destroyed && t.gameObject.activeInHierarchy == on) t.gameObject.ActivationChanged(on);
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            components = new List<Component>(components);
            asset = dontDestroy = false;
            Engine.gameObjects.Add(this);
        }

        void Attach(Component c)
        {
            c._gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            // RequireComponent and DisallowMultipleComponent attributes are not honoured here,
            // unlike Unity, which adds required components and refuses duplicates.
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (activeInHierarchy)
                {
                    b.awoken = true;
                    Engine.Call(b, "Awake");
                    if (b.enabled && activeInHierarchy && !b.destroyed) Engine.Call(b, "OnEnable");
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }


        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null) return own;
            }
            foreach (Transform t in _transform._children)
            {
                T found = t.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        // Calls the method (public or private, 0 or 1 parameter) on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) received |= Engine.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Out.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
    }
}
