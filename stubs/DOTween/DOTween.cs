// Stand-in for DOTween (DG.Tweening) and its UI shortcuts. Tweens really change their targets frame by frame:
// positions, anchored positions, scales, rotations, colours and alpha, text; with the eases the game names, delays,
// loops (Restart, Yoyo, Incremental; -1 for ever), OnComplete, Sequences and DOVirtual.DelayedCall. The engine
// stand-in calls DOTween.Update once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutCirc, OutElastic, InBack, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, killed, started, nested, complete;
        internal TweenCallback onComplete;

        /// <summary>Takes the start values from the target; called when the tween first runs, after its delay.</summary>
        internal abstract void Startup();
        /// <summary>Puts the target where the tween is at loop <paramref name="loop"/>, eased share <paramref name="t"/>.</summary>
        internal abstract void Apply(int loop, float t);

        internal void Update(float dt)
        {
            if (killed || !playing || complete) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            Goto(position + dt);
        }

        /// <summary>Moves to a time within all loops, firing OnComplete at the end.</summary>
        internal void Goto(float time)
        {
            if (!started) { started = true; Startup(); }
            position = time;
            while (duration <= 0 || position >= duration)
            {
                if (loops != -1 && completedLoops + 1 >= loops)
                {
                    ApplyAt(completedLoops, 1f);
                    Complete();
                    return;
                }
                completedLoops++;
                position = duration <= 0 ? 0 : position - duration;
                if (duration <= 0) break;
            }
            ApplyAt(completedLoops, duration <= 0 ? 1f : position / duration);
        }

        void ApplyAt(int loop, float share)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) share = 1f - share;
            Apply(loopType == LoopType.Incremental ? loop : 0, Easing.Evaluate(ease, share));
        }

        void Complete()
        {
            complete = true;
            onComplete?.Invoke();
            if (autoKill && !nested) killed = true;
        }

        /// <summary>Back to the start of the first loop, playing again.</summary>
        internal void Rewind()
        {
            position = 0;
            completedLoops = 0;
            complete = false;
            delayLeft = delay;
            if (started) ApplyAt(0, 0f);
        }

        internal void CompleteNow()
        {
            if (!started) { started = true; Startup(); }
            if (loops != -1) ApplyAt(loops - 1, 1f);
            Complete();
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<int, float> apply;

        internal Tweener(object target, float duration, Action startup, Action<int, float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() => startup?.Invoke();
        internal override void Apply(int loop, float t) => apply?.Invoke(loop, t);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float start)> items = new List<(Tween, float)>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            t.nested = true;
            items.Add((t, duration + t.delay));
            duration += t.delay + t.duration * (t.loops < 1 ? 1 : t.loops);
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(int loop, float t)
        {
            float time = t * duration;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var (tween, start) = items[i];
                if (time < start && tween.started) { tween.complete = false; tween.completedLoops = 0; tween.Goto(0); }
            }
            foreach (var (tween, start) in items)
            {
                if (time < start) continue;
                float local = time - start;
                if (tween.complete && local >= tween.duration * tween.loops) continue;
                tween.complete = false;
                tween.completedLoops = 0;
                tween.Goto(local);
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Advances every playing tween; the engine stand-in calls it once a frame.</summary>
        public static void Update(float dt)
        {
            foreach (Tween t in active.ToArray()) t.Update(dt);
            active.RemoveAll(t => t.killed);
        }

        public static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                if (complete && !t.complete) t.CompleteNow();
                t.killed = true;
                n++;
            }
            return n;
        }

        internal static void Reset() => active = new List<Tween>();
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored, so the delay counts down by whatever dt DOTween.Update
        /// receives. In DOTween, a true value, the default, makes the delayed call run on unscaled
        /// time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tweener(null, delay, null, null) { ease = Ease.Linear, onComplete = callback };
            return DOTween.Add(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// Returns the tween unchanged, so isIndependentUpdate has no effect here. In DOTween, true
        /// makes the tween ignore Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static void Kill(this Tween t) => t.killed = true;
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t.killed) return;
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            t.Rewind();
            if (!includeDelay) t.delayLeft = 0;
            t.playing = true;
        }
    }

    static class Easing
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
                case Ease.InBack: return t * t * ((Back + 1) * t - Back);
                case Ease.OutBack: { float u = t - 1; return u * u * ((Back + 1) * u + Back) + 1; }
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>The shortcut methods (DOTween's ShortcutExtensions and the UI ones).</summary>
    public static class ShortcutExtensions
    {
        static readonly System.Random shake = new System.Random();

        static Tweener Make<T>(object target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
        {
            T start = default;
            return DOTween.Add(new Tweener(target, duration, () => start = get(), (loop, t) => set(lerp(start, end, loop + t))));
        }

        static float F(float a, float b, float t) => a + (b - a) * t;
        static Vector3 V3(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        static Vector2 V2(Vector2 a, Vector2 b, float t) => Vector2.LerpUnclamped(a, b, t);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            Make(t, duration, () => t.localScale, v => t.localScale = v, end, V3);

        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            Make(t, duration, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, F);

        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            Make(t, duration, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, F);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            Make(t, duration, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, F);

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = Quaternion.identity, target = Quaternion.Euler(end.x, end.y, end.z);
            bool add = mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd;
            // FastBeyond360 is treated like Fast, taking the shortest slerp path. LocalAxisAdd is
            // treated like WorldAxisAdd, because the added rotation is multiplied on the world
            // side of start. In DOTween, FastBeyond360 can turn past 360 degrees, and LocalAxisAdd
            // adds around the object's local axes.
            return DOTween.Add(new Tweener(t, duration, () => start = t.rotation, (loop, s) =>
                t.rotation = add ? Quaternion.Euler(end.x * (loop + s), end.y * (loop + s), end.z * (loop + s)) * start
                                 : Quaternion.Slerp(start, target, s)));
        }

        /// <summary>A decaying back-and-forth that ends where it began.</summary>
        static float Punch(float t, int vibrato) => (float)(Math.Sin(t * Math.PI * Math.Max(1, vibrato)) * (1 - t));

        /// <summary>
        /// elasticity is ignored here and in DOPunchScale: the decaying sine always swings to both
        /// sides of the start. In DOTween, an elasticity of 0 keeps the motion between the start
        /// and the punch value.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Quaternion start = Quaternion.identity;
            return DOTween.Add(new Tweener(t, duration, () => start = t.localRotation, (loop, s) =>
            {
                float p = Punch(s, vibrato);
                t.localRotation = start * Quaternion.Euler(punch.x * p, punch.y * p, punch.z * p);
            }) { ease = Ease.Linear });
        }

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(new Tweener(t, duration, () => start = t.localScale, (loop, s) => t.localScale = start + punch * Punch(s, vibrato))
            { ease = Ease.Linear });
        }

        static float Jitter() => (float)(shake.NextDouble() * 2 - 1);

        /// <summary>
        /// randomness, vibrato and snapping are ignored. A fresh random offset in x and y is drawn
        /// on every update, whereas DOTween makes a vibrato-set number of shakes.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(new Tweener(t, duration, () => start = t.localPosition, (loop, s) =>
            {
                float k = s >= 1 ? 0 : strength * (fadeOut ? 1 - s : 1);
                t.localPosition = start + new Vector3(Jitter() * k, Jitter() * k, 0);
            }) { ease = Ease.Linear });
        }

        /// <summary>
        /// As in DOShakePosition, randomness and vibrato are ignored, and a new random angle is
        /// drawn on every update.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Quaternion start = Quaternion.identity;
            return DOTween.Add(new Tweener(t, duration, () => start = t.localRotation, (loop, s) =>
            {
                float k = s >= 1 ? 0 : strength * (fadeOut ? 1 - s : 1);
                t.localRotation = start * Quaternion.Euler(0, 0, Jitter() * k);
            }) { ease = Ease.Linear });
        }

        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) =>
            Make(r, duration, () => r.color.a, a => r.color = WithAlpha(r.color, a), end, F);

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            Make(g, duration, () => g.color.a, a => g.color = WithAlpha(g.color, a), end, F);

        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            Make(g, duration, () => g.color, c => g.color = c, end, Color.LerpUnclamped);

        /// <summary>
        /// Writes a growing prefix of end and ignores the text already shown, richTextEnabled and
        /// scrambleMode. DOTween's DOText changes the current text into end and, with rich text
        /// enabled, does not split tags.
        /// </summary>
        public static Tweener DOText(this Text text, string end, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) =>
            DOTween.Add(new Tweener(text, duration, null, (loop, s) =>
                text.text = end.Substring(0, (int)Math.Round(Mathf.Clamp01(s) * end.Length))) { ease = Ease.Linear });

        public static Tweener DOAnchorPos(this RectTransform r, Vector2 end, float duration, bool snapping = false) =>
            Make(r, duration, () => r.anchoredPosition, v => r.anchoredPosition = v, end, V2);

        public static Tweener DOAnchorPosX(this RectTransform r, float end, float duration, bool snapping = false) =>
            Make(r, duration, () => r.anchoredPosition.x, v => r.anchoredPosition = new Vector2(v, r.anchoredPosition.y), end, F);

        public static Tweener DOAnchorPosY(this RectTransform r, float end, float duration, bool snapping = false) =>
            Make(r, duration, () => r.anchoredPosition.y, v => r.anchoredPosition = new Vector2(r.anchoredPosition.x, v), end, F);
    }
}
