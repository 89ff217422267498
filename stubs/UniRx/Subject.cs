// Stand-in for UniRx's Subject<T> and ReactiveProperty<T>, on System.Reactive's subjects.
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObservable<T>, System.IObserver<T>
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();
        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(System.Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public System.IDisposable Subscribe(System.IObserver<T> observer) => inner.Subscribe(observer);
    }

    /// <summary>A value that tells its subscribers the current value, then every change (equal values are not sent).</summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly System.Reactive.Subjects.BehaviorSubject<T> inner;

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { inner = new System.Reactive.Subjects.BehaviorSubject<T>(initialValue); }

        public T Value
        {
            get => inner.Value;
            set { if (!EqualityComparer<T>.Default.Equals(inner.Value, value)) inner.OnNext(value); }
        }

        public System.IDisposable Subscribe(System.IObserver<T> observer) => inner.Subscribe(observer);
    }
}
