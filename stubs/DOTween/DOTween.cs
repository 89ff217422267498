// Stand-in for DOTween (DG.Tweening): DOLocalMove tweens a transform over the duration on the
// frame loop (EngineHost.Timers) with DOTween's default ease, OutQuad. A tween whose target is destroyed dies.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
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

        internal Tween(Component target, float duration, System.Func<System.Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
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
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Component target, float duration, System.Func<System.Action<float>> begin) : base(target, duration, begin) { }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return e => target.localPosition = Snap(Vector3.Lerp(from, endValue, e), snapping);
            });

        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
    }
}
