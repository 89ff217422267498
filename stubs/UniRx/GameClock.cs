// Stand-in for UniRx's MainThreadDispatcher/Scheduler.MainThread: game time for timers. A System.Reactive
// virtual-time scheduler follows Time.time on every EngineHost.Timers tick, and a frame signal counts frames.
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    internal static class GameClock
    {
        static readonly System.DateTimeOffset Epoch = new System.DateTimeOffset(2000, 1, 1, 0, 0, 0, System.TimeSpan.Zero);
        static System.Reactive.Concurrency.HistoricalScheduler scheduler;
        static System.Reactive.Subjects.Subject<int> frames = new System.Reactive.Subjects.Subject<int>();

        static GameClock()
        {
            EngineHost.Timers += Tick;
            // A fresh world drops every pending timer and frame subscriber without calling them.
            EngineHost.OnReset += () => { scheduler = null; frames = new System.Reactive.Subjects.Subject<int>(); };
        }

        // Whole milliseconds, so float frame times don't push a due timer to the next frame.
        static System.DateTimeOffset Now => Epoch.AddMilliseconds(System.Math.Round(Time.time * 1000.0));

        public static System.Reactive.Concurrency.IScheduler Scheduler =>
            scheduler ??= new System.Reactive.Concurrency.HistoricalScheduler(Now);

        // The frame numbers (Time.frameCount), one per frame; read it when subscribing.
        public static System.IObservable<int> Frames => Rx.Defer(() => frames);

        static void Tick()
        {
            frames.OnNext(Time.frameCount);
            if (scheduler != null && Now > scheduler.Clock) scheduler.AdvanceTo(Now);
        }
    }
}
