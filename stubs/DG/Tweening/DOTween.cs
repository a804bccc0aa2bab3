// Stand-in for DOTween (DG.Tweening), written from the calls the game makes: tweens of a float, a
// position, a scale, a rotation, a camera's field of view and a shake, advanced each frame in scaled
// time by a hidden manager object, with eases, loops, delays, ids, kills and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public partial class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool relative, autoKill = true, started, killed, complete;
        internal TweenCallback onComplete, onUpdate;
        internal Action<bool> startup;   // reads the start value; true when relative
        internal Action<float> apply;    // sets the value at an eased position 0..1

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !this.complete)
            {
                if (!started) { started = true; startup(relative); }
                apply(Evaluate(loops > 0 && loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1));
                if (onComplete != null) onComplete();
            }
            killed = true;
        }

        internal float Evaluate(float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    return t < 0.5f ? (2 * t) * (2 * t) * ((s2 + 1) * 2 * t - s2) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                default: return t;
            }
        }

        /// <summary>One frame; false once the tween is done.</summary>
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) { killed = true; return false; }
            elapsed += dt;
            if (elapsed < delay) return true;
            if (!started) { started = true; startup(relative); }
            float t = duration > 0 ? (elapsed - delay) / duration : 1;
            while (t >= 1 && (loops < 0 || completedLoops + 1 < loops))
            {
                completedLoops++;
                elapsed -= duration;
                t -= 1;
            }
            bool done = t >= 1;
            t = Mathf.Clamp01(t);
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1 - t;
            apply(Evaluate(t));
            if (onUpdate != null) onUpdate();
            if (!done) return true;
            complete = true;
            if (onComplete != null) onComplete();
            if (autoKill) killed = true;
            return !killed;
        }
    }

    public partial class Tweener : Tween { }

    public static partial class DOTween
    {
        static readonly List<Tween> sTweens = new List<Tween>();
        static DOTweenComponent sComponent;

        internal class DOTweenComponent : MonoBehaviour
        {
            void Update() { DOTween.Update(Time.deltaTime); }
            void OnDestroy() { sTweens.Clear(); }
        }

        static void Update(float dt)
        {
            foreach (var tween in sTweens.ToArray())
                if (!tween.Step(dt)) sTweens.Remove(tween);
        }

        internal static T Add<T>(T tween, object target) where T : Tween
        {
            if (sComponent == null)
            {
                sTweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sComponent = go.AddComponent<DOTweenComponent>();
            }
            tween.target = target;
            sTweens.Add(tween);
            return tween;
        }

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            T from = default(T), to = endValue;
            var tween = new Tweener { duration = duration };
            tween.startup = relative => { from = getter(); if (relative) to = add(from, endValue); };
            tween.apply = t => setter(lerp(from, to, t));
            return Add(tween, target);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener ToVector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        /// <summary>Kills the tweens whose target or id is targetOrId.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (var tween in sTweens.ToArray())
            {
                if (tween.killed || !(Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId))) continue;
                tween.Kill(complete);
                sTweens.Remove(tween);
                count++;
            }
            return count;
        }
    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static partial class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.ToVector(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.ToVector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        /// <summary>Fast: each angle turns the shorter way.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (a, b, t) => a + new Vector3(Shorter(b.x - a.x), Shorter(b.y - a.y), Shorter(b.z - a.z)) * t, (a, b) => a + b);
        }

        static float Shorter(float delta)
        {
            delta %= 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.fieldOfView, f => target.fieldOfView = f, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        /// <summary>Random offsets that fade out, back at the start position at the end.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            Vector3 origin = Vector3.zero, offset = Vector3.zero;
            float next = 0;
            var tween = new Tweener { duration = duration, ease = Ease.Linear };
            tween.startup = relative => origin = target.localPosition;
            tween.apply = t =>
            {
                if (t >= next)
                {
                    // Here vibrato is the number of new offsets picked over the whole tween, so
                    // vibrato 10 picks one every 0.1 of progress whatever the duration; DOTween
                    // counts vibrato per second, so a 0.5 s shake would get five.
                    next = t + 1f / Mathf.Max(1, vibrato);
                    // The randomness argument is ignored in this stub, and each axis gets its own
                    // random offset. In DOTween, randomness limits in degrees how far each new
                    // shake direction may turn from the last one.
                    offset = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength * (1 - t);
                }
                Vector3 p = t >= 1 ? origin : origin + offset;
                if (snapping) p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
                target.localPosition = p;
            };
            return DOTween.Add(tween, target);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
