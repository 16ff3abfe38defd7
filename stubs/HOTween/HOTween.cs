// Small working replacement for HOTween: moves a float field or property of an object over scaled time, then calls back.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInQuad, EaseOutQuad }

    public class TweenParms
    {
        internal string prop;
        internal float endValue;
        internal EaseType ease;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object value)
        {
            prop = name;
            endValue = Convert.ToSingle(value);
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            ease = easeType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed, from;
        internal TweenParms parms;
        internal FieldInfo field;
        internal PropertyInfo property;

        internal bool Step(float dt)
        {
            elapsed += dt;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            if (parms.ease == EaseType.EaseInQuad) t = t * t;
            else if (parms.ease == EaseType.EaseOutQuad) t = t * (2f - t);
            float v = Mathf.Lerp(from, parms.endValue, t);
            if (field != null) field.SetValue(target, v);
            else property.SetValue(target, v);
            return elapsed >= duration;
        }
    }

    public static class HOTween
    {
        public static Tweener To(object target, float duration, TweenParms p)
        {
            Tweener tw = new Tweener { target = target, duration = duration, parms = p };
            tw.field = target.GetType().GetField(p.prop);
            tw.property = target.GetType().GetProperty(p.prop);
            tw.from = Convert.ToSingle(tw.field != null ? tw.field.GetValue(target) : tw.property.GetValue(target));
            HOTweenRunner.Get().tweens.Add(tw);
            return tw;
        }
    }

    class HOTweenRunner : MonoBehaviour
    {
        static HOTweenRunner runner;
        internal List<Tweener> tweens = new List<Tweener>();

        internal static HOTweenRunner Get()
        {
            if (runner == null)
            {
                GameObject go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<HOTweenRunner>();
            }
            return runner;
        }

        void Update()
        {
            foreach (Tweener tw in tweens.ToArray())
            {
                if (tw.Step(Time.deltaTime))
                {
                    tweens.Remove(tw);
                    if (tw.parms.onComplete != null)
                        tw.parms.onComplete();
                }
            }
        }
    }
}
