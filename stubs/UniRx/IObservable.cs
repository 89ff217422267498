// Stand-in for UniRx's own IObservable<T> (legacy UniRx on .NET 3.5, which PlayerInput.cs names without
// `using System`): it extends System.IObservable<T>, so System.Reactive does the real work underneath.
namespace UniRx
{
    public interface IObservable<out T> : System.IObservable<T> { }

    public interface IConnectableObservable<out T> : IObservable<T>, System.Reactive.Subjects.IConnectableObservable<T> { }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public enum FrameCountType { Update }

    // A System.Reactive sequence seen as a UniRx one.
    internal sealed class Wrapped<T> : IObservable<T>
    {
        readonly System.IObservable<T> inner;
        public Wrapped(System.IObservable<T> inner) { this.inner = inner; }
        public System.IDisposable Subscribe(System.IObserver<T> observer) => inner.Subscribe(observer);
    }

    internal sealed class Connectable<T> : IConnectableObservable<T>
    {
        readonly System.Reactive.Subjects.IConnectableObservable<T> inner;
        public Connectable(System.Reactive.Subjects.IConnectableObservable<T> inner) { this.inner = inner; }
        public System.IDisposable Subscribe(System.IObserver<T> observer) => inner.Subscribe(observer);
        public System.IDisposable Connect() => inner.Connect();
    }
}
