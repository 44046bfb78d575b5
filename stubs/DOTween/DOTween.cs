// A small working replacement of DOTween (DG.Tweening): the position tweens the game's scripts
// start, advanced every frame by a hidden object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, InOutElastic }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public class Tween
    {
        internal Transform target;
        internal float duration, delay, elapsed;
        internal bool paused;
        internal Ease ease = Ease.OutQuad;
        internal object id;
        internal Action onComplete;
        // Gives the position at a progress from 0 to 1, planned from where the target starts.
        internal Func<Vector3, Func<float, Vector3>> plan;
        Func<float, Vector3> at;

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }
        public Tween SetId(object id) { this.id = id; return this; }

        // True once it has ended.
        internal bool Advance(float dt)
        {
            if (target.destroyed) return true;
            if (paused) return false;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (at == null) at = plan(target.position);
            float p = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            if (p >= 1)
            {
                Complete(true);
                return true;
            }
            target.position = at(Eased(p));
            return false;
        }

        internal void Complete(bool callbacks)
        {
            if (target.destroyed) return;
            if (at == null) at = plan(target.position);
            target.position = at(1);
            if (callbacks && onComplete != null) onComplete();
        }

        float Eased(float p)
        {
            if (ease == Ease.Linear) return p;
            if (ease == Ease.OutQuad) return p * (2 - p);
            double c = 2 * Math.PI / 4.5, s = Math.Sin((20 * p - 11.125) * c);
            return (float)(p < 0.5 ? -Math.Pow(2, 20 * p - 10) * s / 2 : Math.Pow(2, -20 * p + 10) * s / 2 + 1);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        internal static Tween Add(Transform target, float duration, Func<Vector3, Func<float, Vector3>> plan)
        {
            if (runner == null || runner.destroyed)
            {
                runner = new GameObject("[DOTween]");
                runner.hidden = true;
                runner.AddComponent<TweenRunner>();
            }
            Tween t = new Tween { target = target, duration = duration, plan = plan };
            tweens.Add(t);
            return t;
        }

        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween t in tweens.FindAll(t => Equals(t.id, targetOrId)))
            {
                tweens.Remove(t);
                if (complete) t.Complete(true);
            }
        }

        public static void Pause(object targetOrId)
        {
            foreach (Tween t in tweens.FindAll(t => Equals(t.id, targetOrId))) t.paused = true;
        }

        public static void Complete(object targetOrId, bool withCallbacks = false)
        {
            foreach (Tween t in tweens.FindAll(t => Equals(t.id, targetOrId)))
            {
                tweens.Remove(t);
                t.Complete(withCallbacks);
            }
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
                if (t.Advance(Time.deltaTime)) DOTween.tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, from => p => from + (endValue - from) * p);
        }

        // A Catmull-Rom curve from where the target is through the points.
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            return DOTween.Add(target, duration, from =>
            {
                List<Vector3> w = new List<Vector3> { from };
                w.AddRange(path);
                return p => CatmullRom(w, p);
            });
        }

        static Vector3 CatmullRom(List<Vector3> w, float p)
        {
            float f = p * (w.Count - 1);
            int i = Math.Min((int)f, w.Count - 2);
            float t = f - i;
            Vector3 a = w[Math.Max(i - 1, 0)], b = w[i], c = w[i + 1], d = w[Math.Min(i + 2, w.Count - 1)];
            return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * (t * t) + (3 * b - a - 3 * c + d) * (t * t * t));
        }

        // Random offsets within strength, back at the start when it ends.
        public static Tween DOShakePosition(this Transform target, float duration, float strength)
        {
            return DOTween.Add(target, duration, from => p => p >= 1 ? from
                : from + new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1), 0) * strength).SetEase(Ease.Linear);
        }
    }
}
