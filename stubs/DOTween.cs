// Stands in for DOTween (DG.Tweening): a small tween engine stepped by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub's Ease lists only a few of DOTween's easing types, so any other DOTween ease name
    /// will not compile against it.
    /// </summary>
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, OutQuad, InCubic, OutCubic, InElastic, OutElastic, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// Only two of DOTween's four rotate modes exist here; FastBeyond360 and WorldAxisAdd are
    /// missing.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        public object id;
        public object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float amplitude = 1.70158f, period;
        internal TweenCallback onStart, onComplete, onStepComplete;
        internal bool started, complete, killed, paused, sequenced;
        internal float position;
        internal int completedLoops;

        // Every tween autoplays from the next update unless a sequence takes it.
        protected Tween() { DOTween.tweens.Add(this); }

        // Length of all loops; infinite loops count once inside a sequence.
        internal float Span { get { return duration * Math.Max(loops, 1); } }

        protected virtual void Startup() { }
        protected abstract void Render(float time);
        protected virtual void NextLoop() { }
        protected virtual void Shift() { }

        internal float Evaluate(float time)
        {
            return duration <= 0 ? 1 : EaseCurve.Evaluate(ease, time, duration, amplitude, period);
        }

        // Moves the tween to an absolute time (all loops), firing callbacks passed on the way forward.
        internal void Goto(float to)
        {
            if (killed) return;
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
                if (killed) return;
            }
            float full = loops < 0 && !sequenced ? float.MaxValue : Span;
            if (to > full) to = full;
            if (to < position)
            {
                complete = false;
                completedLoops = duration > 0 ? Math.Min((int)(to / duration), Math.Max(loops, 1) - 1) : 0;
                position = to;
                Show(to - completedLoops * duration);
                return;
            }
            position = to;
            while (!killed && !complete)
            {
                float local = to - completedLoops * duration;
                if (local < duration && to < full) { Show(local); return; }
                Show(duration);
                if (killed) return;
                completedLoops++;
                if (onStepComplete != null) onStepComplete();
                if (killed) return;
                if (duration <= 0 || (loops >= 0 || sequenced) && completedLoops >= Math.Max(loops, 1))
                {
                    complete = true;
                    if (onComplete != null) onComplete();
                    return;
                }
                NextLoop();
            }
        }

        void Show(float local)
        {
            bool back = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            Render(back ? duration - local : local);
        }

        // Back to the start before a parent sequence's next loop; incremental keeps the values and shifts on.
        internal virtual void Rewind(bool incremental)
        {
            if (!started) return;
            position = 0;
            completedLoops = 0;
            complete = false;
            if (incremental) Shift(); else Show(0);
        }

        internal virtual void MarkKilled() { killed = true; }
    }

    public abstract class Tweener : Tween
    {
        protected override void NextLoop()
        {
            if (loopType == LoopType.Incremental) Shift();
        }
    }

    // A tween of one value: start read when it starts playing, end given; lerp runs unclamped for eases that overshoot.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T start, end;

        internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Startup() { start = getter(); end = endValue; }

        protected override void Render(float time) { setter(lerp(start, end, Evaluate(time))); }

        protected override void Shift()
        {
            T next = lerp(start, end, 2);
            start = end;
            end = next;
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float start, end;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float last = -1;

        internal Sequence() { ease = Ease.Linear; }

        // Items can be added only before the sequence starts, and only tweens that are not playing yet.
        internal void Add(Tween tween, TweenCallback callback, float length)
        {
            if (started || killed) return;
            if (tween != null)
            {
                if (tween.started || tween.sequenced || tween.killed || tween == this) return;
                tween.sequenced = true;
                DOTween.tweens.Remove(tween);
                length = tween.Span;
            }
            if (tween != null || callback != null) items.Add(new Item { start = duration, end = duration + length, tween = tween, callback = callback });
            duration += length;
        }

        protected override void Render(float time)
        {
            if (ease != Ease.Linear && duration > 0) time = Math.Clamp(Evaluate(time) * duration, 0, duration);
            float from = last;
            last = time;
            if (time >= from)
            {
                foreach (Item item in items)
                {
                    if (killed || item.start > time) return;
                    if (item.callback != null) { if (item.start > from) item.callback(); }
                    else if (item.end > from) item.tween.Goto(time - item.start);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item item = items[i];
                    if (item.tween != null && item.start < from && item.end > time) item.tween.Goto(Math.Max(0, time - item.start));
                }
            }
        }

        protected override void NextLoop()
        {
            if (loopType == LoopType.Yoyo) return;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null) items[i].tween.Rewind(loopType == LoopType.Incremental);
            }
            last = -1;
        }

        protected override void Shift()
        {
            foreach (Item item in items) if (item.tween != null) item.tween.Rewind(true);
            last = -1;
        }

        internal override void Rewind(bool incremental)
        {
            base.Rewind(incremental);
            last = -1;
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (Item item in items) if (item.tween != null) item.tween.MarkKilled();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new DG.Tweening.Sequence();
        }

        // A virtual tween: the setter gets the value going from start to end.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new TweenerCore<float>(null, () => startValue, v => setter(v), endValue, duration, Lerp.Float);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return Each(t => t.target == targetOrId || t.id != null && t.id.Equals(targetOrId), t => t.Kill(complete));
        }

        public static int KillAll(bool complete = false)
        {
            return Each(t => true, t => t.Kill(complete));
        }

        internal static int Each(Predicate<Tween> match, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || !match(tween)) continue;
                action(tween);
                count++;
            }
            return count;
        }

        // Steps every playing tween by the scaled time; tweens made during this step start on the next one.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // The unscaledDeltaTime argument is ignored, and tweens are stepped without checking
            // any update type. DOTween's ManualUpdate steps only tweens set to UpdateType.Manual.
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.paused || tween.sequenced) continue;
                try
                {
                    tween.Goto(tween.position + deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: the failing tween is dropped, the others go on.
                    Debug.LogException(e);
                    tween.MarkKilled();
                }
                if (tween.complete) tween.MarkKilled();
            }
            tweens.RemoveAll(t => t.killed || t.sequenced);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return SetEase(t, ease, 1.70158f, 0);
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;
            t.ease = ease;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStepComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && t != null) s.Add(t, null, 0);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null) s.Add(null, null, interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.Add(null, callback, 0);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.MarkKilled();
        }

        public static void Complete(this Tween t)
        {
            if (t == null || t.killed || t.loops < 0) return;
            t.Goto(t.Span);
            if (t.complete && !t.sequenced) t.MarkKilled();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = true;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = false;
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (t != null) t.paused = !t.paused;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && !t.killed && !t.paused && !t.complete;
        }
    }

    internal static class Lerp
    {
        internal static float Float(float a, float b, float f) { return a + (b - a) * f; }
        internal static Vector2 Vec2(Vector2 a, Vector2 b, float f) { return new Vector2(Float(a.x, b.x, f), Float(a.y, b.y, f)); }
        internal static Vector3 Vec3(Vector3 a, Vector3 b, float f) { return new Vector3(Float(a.x, b.x, f), Float(a.y, b.y, f), Float(a.z, b.z, f)); }
        internal static Color Col(Color a, Color b, float f) { return new Color(Float(a.r, b.r, f), Float(a.g, b.g, f), Float(a.b, b.b, f), Float(a.a, b.a, f)); }

        // Euler angles the short way round on each axis.
        internal static Vector3 Angles(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + Delta(a.x, b.x) * f, a.y + Delta(a.y, b.y) * f, a.z + Delta(a.z, b.z) * f);
        }

        static float Delta(float a, float b) { return ((b - a) % 360 + 540) % 360 - 180; }

        internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        internal static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    // Robert Penner's easing equations, time in seconds over the duration.
    internal static class EaseCurve
    {
        const float PI = (float)Math.PI;

        internal static float Evaluate(Ease ease, float time, float duration, float amplitude, float period)
        {
            float x = time / duration;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - MathF.Cos(x * PI / 2);
                case Ease.OutSine: return MathF.Sin(x * PI / 2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(PI * x) - 1);
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1 + (x - 1) * (x - 1) * (x - 1);
                case Ease.InElastic: return x <= 0 ? 0 : x >= 1 ? 1 : -Elastic(x - 1, duration, amplitude, period) * MathF.Pow(2, 10 * (x - 1));
                case Ease.OutElastic: return x <= 0 ? 0 : x >= 1 ? 1 : Elastic(x, duration, amplitude, period) * MathF.Pow(2, -10 * x) + 1;
                case Ease.InOutBounce: return x < 0.5f ? 0.5f * (1 - Bounce(1 - 2 * x)) : 0.5f * Bounce(2 * x - 1) + 0.5f;
                default: return -x * (x - 2); // OutQuad, DOTween's default
            }
        }

        // The sine part of the elastic eases; a period of 0 means 0.3 of the duration.
        static float Elastic(float x, float duration, float amplitude, float period)
        {
            float p = period == 0 ? duration * 0.3f : period, s;
            if (amplitude < 1) { amplitude = 1; s = p / 4; }
            else s = p / (2 * PI) * MathF.Asin(1 / amplitude);
            return amplitude * MathF.Sin((x * duration - s) * (2 * PI) / p);
        }

        static float Bounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f;
            return 7.5625f * x * x + 0.984375f;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return new TweenerCore<T>(target, getter, setter, endValue, duration, lerp);
        }

        static Tweener Alpha(object target, Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return To(target, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, Lerp.Float);
        }

        // Relative tweens that add only their change since the last step, so overlapping ones add up.
        static Tweener By(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 by, float duration)
        {
            Vector3 last = new Vector3(0, 0, 0);
            return To(target, () => last, v => { setter(Lerp.Add(getter(), Lerp.Sub(v, last))); last = v; }, by, duration, Lerp.Vec3);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return To(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration, Lerp.Float);
        }

        public static Tweener DOColor(this Camera target, Color endValue, float duration)
        {
            return To(target, () => target.backgroundColor, v => target.backgroundColor = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return To(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, () => target.alpha, v => target.alpha = v, endValue, duration, Lerp.Float);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return To(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, Lerp.Float);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, while DOTween rounds the tweened values to
            // whole numbers when it is true.
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp.Vec3);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position.y, v => { Vector3 p = target.position; target.position = new Vector3(p.x, snapping ? MathF.Round(v) : v, p.z); }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, unlike DOTween, which rounds the values to
            // whole numbers when it is true.
            return To(target, () => new Vector3(target.anchoredPosition.x, target.anchoredPosition.y, target.localPosition.z), v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, p.y, v.z);
                target.anchoredPosition = new Vector2(v.x, v.y);
            }, endValue, duration, Lerp.Vec3);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, unlike DOTween, which rounds the size to
            // whole numbers when it is true.
            return To(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, Lerp.Vec2);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here, unlike DOTween, which rounds the moved
            // position to whole numbers when it is true.
            return By(target, () => target.localPosition, v => target.localPosition = v, byValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // With LocalAxisAdd this stub lerps the Euler angles straight to endValue as an
            // absolute target. DOTween instead adds endValue as a rotation about the transform's
            // local axes.
            return To(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode == RotateMode.Fast ? Lerp.Angles : Lerp.Vec3);
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return By(target, () => target.localEulerAngles, v => target.localEulerAngles = v, byValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp.Vec3);
        }

        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            return By(target, () => target.localScale, v => target.localScale = v, byValue, duration);
        }

        // Random offsets, one per vibration, fading out when asked; back at the start position at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // The randomness argument is ignored: each offset axis is drawn on its own, uniformly
            // within plus or minus the faded strength. DOTween uses randomness to limit how far
            // each shake direction may turn from the last.
            vibrato = Math.Max(vibrato, 1);
            Vector3 origin = new Vector3(0, 0, 0);
            Vector3[] offsets = new Vector3[vibrato + 1];
            System.Random random = new System.Random();
            Func<float> start = () =>
            {
                origin = target.localPosition;
                for (int i = 1; i < vibrato; i++)
                {
                    float s = strength * (fadeOut ? 1 - (float)i / vibrato : 1);
                    offsets[i] = new Vector3(s * (float)(random.NextDouble() * 2 - 1), s * (float)(random.NextDouble() * 2 - 1), s * (float)(random.NextDouble() * 2 - 1));
                }
                return 0f;
            };
            Action<float> set = f =>
            {
                float k = Math.Clamp(f, 0, 1) * vibrato;
                int i = Math.Min((int)k, vibrato - 1);
                Vector3 p = Lerp.Add(origin, Lerp.Vec3(offsets[i], offsets[i + 1], k - i));
                target.localPosition = snapping ? new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z)) : p;
            };
            return To(target, start, set, 1f, duration, Lerp.Float).SetEase(Ease.Linear);
        }

        // x and z go straight to the end, y rises by jumpPower and falls back numJumps times.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = new Vector3(0, 0, 0);
            numJumps = Math.Max(numJumps, 1);
            Tweener jump = To(target, () => { from = target.localPosition; return 0f; }, f =>
            {
                float p = f * numJumps - MathF.Floor(f * numJumps);
                Vector3 v = Lerp.Vec3(from, endValue, f);
                target.localPosition = new Vector3(v.x, v.y + jumpPower * 4 * p * (1 - p), v.z);
            }, 1f, duration, Lerp.Float).SetEase(Ease.Linear);
            Sequence sequence = DOTween.Sequence().Append(jump);
            sequence.target = target;
            return sequence;
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Each(t => t.target == (object)target, t => t.Pause());
        }

        public static int DOTogglePause(this Component target)
        {
            return DOTween.Each(t => t.target == (object)target, t => t.TogglePause());
        }
    }
}
