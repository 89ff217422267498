// Stand-in for DOTween (DG.Tweening): DOLocalMove/DOMove/DORotate tween a transform over the duration on the
// frame loop (EngineHost.Timers) with DOTween's default ease, OutQuad. A tween whose target is destroyed dies.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            EngineHost.Timers += () => { foreach (var t in running.ToArray()) t.Step(); };
            EngineHost.OnReset += running.Clear;
        }

        readonly Component target;
        readonly float duration;
        // Called at the tween's first step: reads the start value and returns the setter for an eased 0..1.
        readonly System.Func<System.Action<float>> begin;
        System.Action<float> apply;
        float elapsed;
        internal TweenCallback onComplete;

        internal Tween(Component target, float duration, System.Func<System.Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        public bool IsActive() => running.Contains(this);

        /// <summary>Stops the tween where it is (or at its end value when complete is true).</summary>
        public void Kill(bool complete = false)
        {
            if (!running.Remove(this) || !complete) return;
            (apply ??= begin())(1f);
            onComplete?.Invoke();
        }

        void Step()
        {
            if (target == null) { running.Remove(this); return; }
            apply ??= begin();
            elapsed += Time.deltaTime;
            float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(1f - (1f - p) * (1f - p));
            if (p < 1f) return;
            running.Remove(this);
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Component target, float duration, System.Func<System.Action<float>> begin) : base(target, duration, begin) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return e => target.localPosition = Snap(Vector3.Lerp(from, endValue, e), snapping);
            });

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return e => target.position = Snap(Vector3.Lerp(from, endValue, e), snapping);
            });

        /// <summary>Turns the shortest way to the rotation given by the euler angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
                return e => target.rotation = Quaternion.Slerp(from, to, e);
            });

        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }
}
