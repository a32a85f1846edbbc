// Stand-in for the DOTween plugin (DG.Tweening): tweens advanced by the player loop on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutBack, InBack, OutCubic }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal Component target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, killed;
        internal Func<bool, Action<float>> startup;
        internal Action<float> apply;
        internal Action onComplete;

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetRelative() { relative = true; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        // Start values are read when the delay has passed, as DOTween does.
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
                return false;
            if (apply == null)
                apply = startup(relative);
            float t = elapsed - delay;
            if (loops >= 0 && t >= duration * loops)
            {
                apply(End);
                return true;
            }
            int loop = (int)(t / duration);
            float p = t / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                p = 1f - p;
            apply(Evaluate(p));
            return false;
        }

        internal float End { get { return loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f; } }

        float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                default: return t * (2f - t);
            }
        }
    }

    // Hidden driver object; Engine.Clear destroys it, and the next tween makes a new one with an empty list.
    class TweenDriver : MonoBehaviour
    {
        static TweenDriver current;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (current == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                current = go.AddComponent<TweenDriver>();
            }
            current.tweens.Add(tween);
        }

        internal static void Kill(Component target, bool complete)
        {
            if (current == null)
                return;
            foreach (var tween in current.tweens.FindAll(tw => tw.target == target))
            {
                tween.killed = true;
                current.tweens.Remove(tween);
                if (complete)
                {
                    if (tween.apply == null)
                        tween.apply = tween.startup(tween.relative);
                    tween.apply(tween.End);
                    tween.onComplete?.Invoke();
                }
            }
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed)
                    continue;
                if (tween.target == null)
                    tweens.Remove(tween);
                else if (tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Add(Component target, float duration, Func<bool, Action<float>> startup, Ease ease = Ease.OutQuad)
        {
            var tween = new Tween { target = target, duration = duration, startup = startup, ease = ease };
            TweenDriver.Add(tween);
            return tween;
        }

        static float L(float a, float b, float k) { return k == 1f ? b : a + (b - a) * k; }
        static Vector3 L(Vector3 a, Vector3 b, float k) { return new Vector3(L(a.x, b.x, k), L(a.y, b.y, k), L(a.z, b.z, k)); }
        static Color L(Color a, Color b, float k) { return new Color(L(a.r, b.r, k), L(a.g, b.g, k), L(a.b, b.b, k), L(a.a, b.a, k)); }

        static Tween AnchorPos(RectTransform target, int axis, float endValue, float duration)
        {
            return Add(target, duration, rel =>
            {
                float a = target.anchoredPosition[axis], b = rel ? a + endValue : endValue;
                return k => { var p = target.anchoredPosition; p[axis] = L(a, b, k); target.anchoredPosition = p; };
            });
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration) { return AnchorPos(target, 0, endValue, duration); }
        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) { return AnchorPos(target, 1, endValue, duration); }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var end = new Vector3(endValue, endValue, endValue);
            return Add(target, duration, rel =>
            {
                Vector3 a = target.localScale, b = rel ? a + end : end;
                return k => target.localScale = L(a, b, k);
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Add(target, duration, rel =>
            {
                float a = target.alpha, b = rel ? a + endValue : endValue;
                return k => target.alpha = L(a, b, k);
            });
        }

        static Tween ColorTo(Component target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return Add(target, duration, rel =>
            {
                Color a = get(), b = rel ? new Color(a.r + end.r, a.g + end.g, a.b + end.b, a.a + end.a) : end;
                return k => set(L(a, b, k));
            });
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration) { return ColorTo(target, () => target.color, c => target.color = c, endValue, duration); }
        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) { return ColorTo(target, () => target.color, c => target.color = c, endValue, duration); }

        // Punch and shake oscillate around the start value and come back to it at the end.
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato)
        {
            return Add(target, duration, rel =>
            {
                Vector3 a = target.localScale;
                return k => target.localScale = k == 1f ? a : a + punch * (Mathf.Sin(k * Mathf.PI * vibrato) * (1f - k));
            }, Ease.Linear);
        }

        public static Tween DOShakePosition(this Transform target, float duration, float strength)
        {
            var shake = Shake(duration, strength, 10, 90f, true);
            return Add(target, duration, rel =>
            {
                Vector3 a = target.localPosition;
                return k => target.localPosition = k == 1f ? a : a + shake(k);
            }, Ease.Linear);
        }

        public static Tween DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            var shake = Shake(duration, strength, vibrato, randomness, fadeOut);
            return Add(target, duration, rel =>
            {
                Quaternion a = target.localRotation;
                return k => target.localRotation = k == 1f ? a : a * Quaternion.Euler(0f, 0f, shake(k).x);
            }, Ease.Linear);
        }

        // A path through vibrato-per-second points, each roughly opposite the last (spread by randomness degrees),
        // starting and ending at zero; fadeOut shrinks the points toward the end.
        static Func<float, Vector3> Shake(float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            // The fixed seed makes every shake follow the same path here, unlike DOTween, which
            // picks random angles so each shake differs.
            var random = new System.Random(1);
            float angle = (float)random.NextDouble() * 360f;
            for (int i = 1; i < n; i++)
            {
                angle += 180f + ((float)random.NextDouble() * 2f - 1f) * randomness;
                float r = strength * (fadeOut ? 1f - (float)i / n : 1f);
                points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * r, Mathf.Sin(angle * Mathf.Deg2Rad) * r, 0f);
            }
            return k =>
            {
                float f = k * n;
                int i = Mathf.Min((int)f, n - 1);
                return L(points[i], points[i + 1], f - i);
            };
        }

        /// <summary>
        /// This stub's DOKill returns nothing, unlike DOTween's, which returns the number of tweens
        /// it killed.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) { TweenDriver.Kill(target, complete); }
    }
}
