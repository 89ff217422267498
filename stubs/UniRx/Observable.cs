// Stand-in for UniRx's Observable operators: each hands on to System.Reactive and returns UniRx.IObservable<T>.
// Timer runs on game time and TimerFrame counts frames (see GameClock).
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;
using TimeSpan = System.TimeSpan;

namespace UniRx
{
    public static class Observable
    {
        internal static IObservable<T> AsUniRx<T>(this System.IObservable<T> source) => source as IObservable<T> ?? new Wrapped<T>(source);

        public static IObservable<T> Where<T>(this IObservable<T> source, System.Func<T, bool> predicate) => Rx.Where(source, predicate).AsUniRx();
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, System.Func<T, TR> selector) => Rx.Select(source, selector).AsUniRx();
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count).AsUniRx();
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source).AsUniRx();
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new Connectable<T>(Rx.Publish(source));
        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source) => Rx.RefCount(source).AsUniRx();

        public static IObservable<long> Timer(TimeSpan dueTime) =>
            Rx.Defer(() => Rx.Timer(dueTime, GameClock.Scheduler)).AsUniRx();

        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) =>
            Rx.Defer(() => Rx.Timer(dueTime, period, GameClock.Scheduler)).AsUniRx();

        /// <summary>One 0 after the given number of frames from now, then completes.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update) =>
            Rx.Defer(() =>
            {
                // frameCountType is ignored here, while UniRx can also count FixedUpdate or
                // end-of-frame ticks; subscribing on frame 10 with 3 fires on the first
                // GameClock.Frames value of 13 or more.
                int due = Time.frameCount + dueTimeFrameCount;
                return Rx.Select(Rx.Take(Rx.Where(GameClock.Frames, f => f >= due), 1), _ => 0L);
            }).AsUniRx();
    }

    public static class ObservableExtensions
    {
        public static System.IDisposable Subscribe<T>(this IObservable<T> source, System.Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);
    }
}
