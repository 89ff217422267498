// Stand-in for UniRx's Observable operators: each hands on to System.Reactive and returns UniRx.IObservable<T>.
// Timer/Interval/Delay run on game time and TimerFrame/EveryUpdate count frames (see GameClock).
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
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count).AsUniRx();
        // UniRx's First is not blocking: it passes the first value on and completes.
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source).AsUniRx();
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source).AsUniRx();
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new Connectable<T>(Rx.Publish(source));
        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source) => Rx.RefCount(source).AsUniRx();

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Rx.Defer(() => Rx.Delay(source, dueTime, GameClock.Scheduler)).AsUniRx();

        public static IObservable<T> Return<T>(T value) => Rx.Return(value, System.Reactive.Concurrency.Scheduler.Immediate).AsUniRx();

        public static IObservable<long> Timer(TimeSpan dueTime) =>
            Rx.Defer(() => Rx.Timer(dueTime, GameClock.Scheduler)).AsUniRx();

        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) =>
            Rx.Defer(() => Rx.Timer(dueTime, period, GameClock.Scheduler)).AsUniRx();

        public static IObservable<long> Interval(TimeSpan period) =>
            Rx.Defer(() => Rx.Interval(period, GameClock.Scheduler)).AsUniRx();

        /// <summary>One 0 after the given number of frames from now, then completes.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update) =>
            Rx.Defer(() =>
            {
                int due = Time.frameCount + dueTimeFrameCount;
                return Rx.Select(Rx.Take(Rx.Where(GameClock.Frames, f => f >= due), 1), _ => 0L);
            }).AsUniRx();

        /// <summary>0, 1, 2, ... once per frame from the frame after subscribing.</summary>
        public static IObservable<long> EveryUpdate() => Rx.Select(GameClock.Frames, (_, i) => (long)i).AsUniRx();

        /// <summary>The current value now, then each change, checked once per frame; ends when source is destroyed.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, System.Func<TSource, TProperty> propertySelector)
            where TSource : class =>
            Rx.Defer(() =>
            {
                var alive = Rx.TakeWhile(GameClock.Frames, _ => !(source is Object o) || o != null);
                return Rx.DistinctUntilChanged(Rx.StartWith(Rx.Select(alive, _ => propertySelector(source)), propertySelector(source)));
            }).AsUniRx();
    }

    public static class ObservableExtensions
    {
        public static System.IDisposable Subscribe<T>(this IObservable<T> source, System.Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        public static System.IDisposable Subscribe<T>(this IObservable<T> source, System.Action<T> onNext, System.Action onCompleted) =>
            System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
    }
}
