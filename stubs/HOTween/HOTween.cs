// Stand-in for HOTween (Holoville tween engine): tweens public fields/properties over engine frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Only two ease types exist in this stub, whereas HOTween defines many (cubic, elastic, bounce
    /// and others).
    /// </summary>
    public enum EaseType { Linear, EaseOutQuad }

    public enum LoopType { Restart, Yoyo, YoyoInverse }

    public class TweenEvent
    {
        public object[] parms;
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
            return this;
        }

        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }

        // p_loops -1 = endless.
        public TweenParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }

        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }

        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function;
            onCompleteParms = p_funcParms;
            return this;
        }
    }

    /// <summary>
    /// This stub's Tweener exposes no public members, while HOTween's Tweener offers control
    /// methods such as Play, Pause, Complete and Kill.
    /// </summary>
    public class Tweener
    {
        internal readonly object target;
        readonly double duration;
        readonly TweenParms p;
        readonly List<PlugValue> values = new List<PlugValue>();
        double time;
        bool started;
        internal bool killed;
        internal bool complete;

        internal Tweener(object p_target, float p_duration, TweenParms p_parms)
        {
            target = p_target;
            duration = Math.Max(p_duration, 1e-6);
            p = p_parms;
            foreach (KeyValuePair<string, object> kv in p.props)
            {
                PlugValue v = PlugValue.Create(p_target, kv.Key, kv.Value);
                if (v != null) values.Add(v);
            }
        }

        // Advances by dt; true when the tween is over (complete, or dropped with its target).
        internal bool Step(float dt)
        {
            if (target is UnityEngine.Object o && !o) { killed = true; return true; }
            time += dt;
            if (time < p.delay) return false;
            if (!started)
            {
                started = true;
                foreach (PlugValue v in values) v.Start(target);
            }
            int loops = p.loops == 0 ? 1 : p.loops;
            double t = time - p.delay;
            complete = loops > 0 && t >= duration * loops;
            int loop = complete ? loops - 1 : (int)(t / duration);
            float f = complete ? 1f : (float)(t / duration - loop);
            float pos;
            switch (p.loopType)
            {
                case LoopType.Yoyo: pos = loop % 2 == 0 ? Ease(f) : Ease(1f - f); break;
                case LoopType.YoyoInverse: pos = loop % 2 == 0 ? Ease(f) : 1f - Ease(f); break;
                default: pos = Ease(f); break;
            }
            foreach (PlugValue v in values) v.Set(target, pos);
            return complete;
        }

        float Ease(float t)
        {
            return p.ease == EaseType.Linear ? t : -t * (t - 2f);
        }

        internal void Complete()
        {
            p.onComplete?.Invoke();
            p.onCompleteWParms?.Invoke(new TweenEvent { parms = p.onCompleteParms });
        }
    }

    public static class HOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        static HOTweenComponent runner;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            if (!runner)
            {
                GameObject go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<HOTweenComponent>();
            }
            Tweener tw = new Tweener(p_target, p_duration, p_parms);
            tweens.Add(tw);
            return tw;
        }

        // Drops the target's tweens without completing them.
        public static int Kill(object p_target)
        {
            int n = 0;
            for (int i = tweens.Count - 1; i >= 0; --i)
            {
                if (!ReferenceEquals(tweens[i].target, p_target)) continue;
                tweens[i].killed = true;
                tweens.RemoveAt(i);
                n++;
            }
            return n;
        }
    }

    // The hidden runner: advances every tween each frame.
    internal class HOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            // A copy: completions may start or kill tweens.
            foreach (Tweener tw in HOTween.tweens.ToArray())
            {
                if (tw.killed || !tw.Step(Time.deltaTime)) continue;
                HOTween.tweens.Remove(tw);
                if (tw.complete && !tw.killed) tw.Complete();
            }
        }

        // Engine.Reset destroyed everything: the tweens go too.
        void OnDestroy()
        {
            HOTween.tweens.Clear();
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();

        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween.Plugins
{
    // One tweened field or property (float, Vector3 or Color).
    internal class PlugValue
    {
        readonly FieldInfo field;
        readonly PropertyInfo prop;
        readonly object end;
        object start;

        PlugValue(FieldInfo f, PropertyInfo p, object endValue)
        {
            field = f;
            prop = p;
            Type type = f != null ? f.FieldType : p.PropertyType;
            end = type == typeof(float) ? Convert.ToSingle(endValue) : endValue;
        }

        // The public field or property named (nearest class first); null with a warning when there is none.
        internal static PlugValue Create(object target, string name, object endValue)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                PropertyInfo p = f == null ? t.GetProperty(name, flags) : null;
                if (f != null || p != null) return new PlugValue(f, p, endValue);
            }
            Debug.LogWarning("HOTween: " + target.GetType().Name + " has no public " + name);
            return null;
        }

        internal void Start(object target)
        {
            start = field != null ? field.GetValue(target) : prop.GetValue(target);
        }

        internal void Set(object target, float t)
        {
            object v = Lerp(start, end, t);
            if (field != null) field.SetValue(target, v);
            else prop.SetValue(target, v);
        }

        /// <summary>
        /// Only float, Vector3 and Color are interpolated here, and any other type ends at the
        /// Color cast. HOTween has plugins for further types such as int, Vector2, Quaternion and
        /// Rect.
        /// </summary>
        static object Lerp(object a, object b, float t)
        {
            if (a is float fa) return fa + ((float)b - fa) * t;
            if (a is Vector3 va)
            {
                Vector3 vb = (Vector3)b;
                return new Vector3(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t, va.z + (vb.z - va.z) * t);
            }
            Color ca = (Color)a, cb = (Color)b;
            return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t,
                ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
        }
    }
}
