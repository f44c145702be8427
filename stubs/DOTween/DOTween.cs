// Stand-in for DG.Tweening (DOTween, Demigiant): tweens that run over scaled game time, advanced once a frame
// on Host.Updated. The start value is read on the tween's first update, as DOTween does; plain tweens ease
// OutQuad (DOTween's default), shake and jump run on linear time. A tween whose target is destroyed stops
// without its callback; Host.Resetting drops every tween.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action startup;           // reads the start value
        internal Action<float> apply;      // sets the value at time fraction t in [0,1]
        /// <summary>
        /// The eased flag chooses only between OutQuad and linear time. Unlike DOTween, this stub
        /// has no SetEase or any other ease, so DOScale, DOMoveY, DOFillAmount and DOFade always
        /// ease OutQuad.
        /// </summary>
        internal bool eased = true, started, complete, killed;
        internal TweenCallback onComplete;

        internal bool Active => !complete && !killed;

        internal void Advance(float dt)
        {
            if (target == null) { killed = true; DOTween.tweens.Remove(this); return; }
            if (!started) { started = true; startup?.Invoke(); }
            elapsed += dt;
            if (elapsed >= duration) { Finish(); return; }
            float t = elapsed / duration;
            apply(eased ? 1f - (1f - t) * (1f - t) : t);
        }

        void Finish()
        {
            apply(1f);
            complete = true;
            DOTween.tweens.Remove(this);
            onComplete?.Invoke();
        }

        public CustomYieldInstruction WaitForCompletion() => new WaitForTween(this);

        class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;
            public WaitForTween(Tween t) { tween = t; }
            public override bool keepWaiting => tween.Active;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.Updated += Update;
            Host.Resetting += () => tweens.Clear();
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
                if (t.Active) t.Advance(dt);
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action startup, Action<float> apply, bool eased = true)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup, apply = apply, eased = eased };
            tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(target, duration, () => from = target.localScale,
                t => target.localScale = from + (endValue - from) * t);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = target.position.y, t =>
            {
                var p = target.position;
                p.y = from + (endValue - from) * t;
                target.position = p;
            });
        }

        // Jumps numJumps arcs of height jumpPower while moving in a line to endValue.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = default;
            int jumps = Math.Max(1, numJumps);
            return DOTween.Add(target, duration, () => from = target.position, t =>
            {
                float phase = t * jumps;
                float f = phase - Mathf.Floor(phase);
                if (t >= 1f) f = 0f;
                var p = from + (endValue - from) * t;
                p.y += 4f * jumpPower * f * (1f - f);
                target.position = p;
            }, eased: false);
        }

        // Shakes localPosition in x/y: about vibrato random points a second, each up to strength from the start
        // and fading out, back on the start at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato)
        {
            Vector3 from = default;
            Vector3[] points = null;
            return DOTween.Add(target, duration, () =>
            {
                from = target.localPosition;
                int n = Math.Max(2, Mathf.RoundToInt(vibrato * duration));
                points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float s = strength * (1f - (float)i / n);
                    points[i] = new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), 0f);
                }
            }, t =>
            {
                int n = points.Length - 1;
                float pos = t * n;
                int i = Math.Min(n - 1, (int)pos);
                target.localPosition = from + points[i] + (points[i + 1] - points[i]) * (pos - i);
            }, eased: false);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            endValue = Mathf.Clamp01(endValue);
            return DOTween.Add(target, duration, () => from = target.fillAmount,
                t => target.fillAmount = from + (endValue - from) * t);
        }

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = target.color.a, t =>
            {
                var c = target.color;
                c.a = from + (endValue - from) * t;
                target.color = c;
            });
        }
    }
}
