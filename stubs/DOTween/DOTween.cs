// Stand-in for DOTween (DG.Tweening): tweens interpolated in the engine loop (Engine.Ticked).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Ease has many more values; this one has seven.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only ease, loops, independent update and a completion callback can be set, and Complete is
    /// the only control; DOTween's tweens also have Kill, Pause, delays and other callbacks.
    /// </summary>
    public class Tween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        LoopType loopType;
        bool unscaled, started, done;
        float elapsed;
        TweenCallback onComplete;

        static Tween()
        {
            Engine.Ticked += Tick;
            Engine.Cleared += tweens.Clear;
        }

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            hasTarget = (object)target != null;
            this.duration = Math.Max(duration, 1e-6f);
            this.begin = begin;
            this.apply = apply;
            tweens.Add(this);
        }

        // Only tweens that existed when the tick began are advanced; newer ones start next tick.
        static void Tick(float scaledDt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Step(t.unscaled ? unscaledDt : scaledDt);
            }
            tweens.RemoveAll(t => t.done);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops < 0 ? -1 : Math.Max(1, loops);
            this.loopType = loopType;
            return this;
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public void Complete()
        {
            if (done || !Alive())
            {
                return;
            }
            done = true;
            Start();
            Apply(loops > 0 && loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        bool Alive()
        {
            if (hasTarget && !target)
            {
                done = true;
            }
            return !done;
        }

        void Start()
        {
            if (!started)
            {
                started = true;
                begin();
            }
        }

        void Step(float dt)
        {
            if (!Alive())
            {
                return;
            }
            Start();
            elapsed += dt;
            int cycle = (int)(elapsed / duration);
            if (loops > 0 && cycle >= loops)
            {
                Complete();
                return;
            }
            float p = elapsed / duration - cycle;
            Apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1f - p : p);
        }

        void Apply(float p)
        {
            apply(Eval(ease, p));
        }

        static float Eval(Ease e, float p)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear:
                    return p;
                case Ease.InQuad:
                    return p * p;
                case Ease.InOutQuad:
                    return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                case Ease.InBack:
                    return p * p * ((s + 1f) * p - s);
                case Ease.OutBack:
                    p -= 1f;
                    return p * p * ((s + 1f) * p + s) + 1f;
                case Ease.OutBounce:
                    const float k = 7.5625f, d = 2.75f;
                    if (p < 1f / d)
                    {
                        return k * p * p;
                    }
                    if (p < 2f / d)
                    {
                        p -= 1.5f / d;
                        return k * p * p + 0.75f;
                    }
                    if (p < 2.5f / d)
                    {
                        p -= 2.25f / d;
                        return k * p * p + 0.9375f;
                    }
                    p -= 2.625f / d;
                    return k * p * p + 0.984375f;
                default:
                    return p * (2f - p);
            }
        }
    }

    public static class DOTween
    {
        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tween(null, duration, () => from = getter(),
                v => setter((int)Math.Round(from + (endValue - from) * v)));
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float v)
        {
            return a + (b - a) * v;
        }

        static float Lerp(float a, float b, float v)
        {
            return a + (b - a) * v;
        }

        // Shortest signed turn from angle a to angle b, in -180..180.
        static float Turn(float a, float b)
        {
            return ((b - a) % 360f + 540f) % 360f - 180f;
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, to = endValue;
            return new Tween(target, duration, () =>
            {
                from = target.eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    to = from + new Vector3(Turn(from.x, endValue.x), Turn(from.y, endValue.y), Turn(from.z, endValue.z));
                }
            }, v => target.rotation = Quaternion.Euler(Lerp(from, to, v)));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Scale(target, target, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return Scale(target, target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this tk2dTextMesh target, Vector3 endValue, float duration)
        {
            return Scale(target, target.transform, endValue, duration);
        }

        static Tween Scale(UnityEngine.Object target, Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tween(target, duration, () => from = t.localScale, v => t.localScale = Lerp(from, endValue, v));
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tween(target, duration, () => from = target.position.x, v =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(Lerp(from, endValue, v), p.y, p.z);
            });
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tween(target, duration, () => from = target.position.y, v =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, Lerp(from, endValue, v), p.z);
            });
        }

        // Straight line to endValue plus numJumps parabolic hops of height jumpPower.
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = Vector3.zero;
            int n = Math.Max(1, numJumps);
            return new Tween(target, duration, () => from = target.position, v =>
            {
                float f = v * n - (float)Math.Floor(v * n);
                target.position = Lerp(from, endValue, v) + new Vector3(0f, jumpPower * 4f * f * (1f - f), 0f);
            });
        }
    }
}
