// Stand-in for UnityEngine (Unity engine API): Component, Behaviour, MonoBehaviour, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;
        public override string name { get => _gameObject?.name; set => _gameObject.name = value; }
        public Collider collider => GetComponent<Collider>();

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => _gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => _gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        // Sends OnEnable/OnDisable when the object is active.
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && !destroyed && gameObject.activeInHierarchy)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void OnCloned()
        {
            base.OnCloned();
            awoken = started = false;
            Engine.behaviours.Add(this);
        }

        // Runs the routine to its first yield now; later steps run in the frame's coroutine phase.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Unity reports this through Debug.LogError; this stub only writes the message to
                // standard output, so no error reaches Unity's log.
                Console.Out.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time });

        public bool IsInvoking(string methodName) =>
            Engine.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        int frame;
        float until;

        internal Coroutine() { }

        internal void Wait(object instruction)
        {
            wait = instruction;
            frame = Time.frameCount;
            if (instruction is WaitForSeconds w) until = Time.time + w.seconds;
        }

        // null (or anything else) = next frame; WaitForSeconds by game time; WWW when done; Coroutine when finished.
        internal bool Ready()
        {
            if (Time.frameCount <= frame) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= until;
                case WWW www: return www.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
