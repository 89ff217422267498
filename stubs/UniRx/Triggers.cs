// Stand-in for UniRx.Triggers (UpdateAsObservable, FixedUpdateAsObservable, OnDestroyAsObservable) and UniRx's
// AddTo(Component): a hidden trigger behaviour on the component's GameObject fires on its Update/FixedUpdate and
// on destroy, and ends on destroy.
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component) =>
            component == null ? System.Reactive.Linq.Observable.Empty<Unit>().AsUniRx() : ObservableUpdateTrigger.Of(component).UpdateAsObservable();

        public static IObservable<Unit> FixedUpdateAsObservable(this Component component) =>
            component == null ? System.Reactive.Linq.Observable.Empty<Unit>().AsUniRx() : ObservableUpdateTrigger.Of(component).FixedUpdateAsObservable();

        public static IObservable<Unit> OnDestroyAsObservable(this Component component) =>
            component == null ? System.Reactive.Linq.Observable.Return(Unit.Default).AsUniRx() : ObservableUpdateTrigger.Of(component).OnDestroyAsObservable();
    }

    /// <summary>
    /// One component here serves the Update, FixedUpdate and destroy streams and the AddTo
    /// disposals, where UniRx splits them over ObservableUpdateTrigger,
    /// ObservableFixedUpdateTrigger and ObservableDestroyTrigger.
    /// </summary>
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        Subject<Unit> update, fixedUpdate, destroy;
        List<System.IDisposable> disposeOnDestroy;

        internal static ObservableUpdateTrigger Of(Component component)
        {
            var trigger = component.GetComponent<ObservableUpdateTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<ObservableUpdateTrigger>();
            return trigger;
        }

        void Update() => update?.OnNext(Unit.Default);
        void FixedUpdate() => fixedUpdate?.OnNext(Unit.Default);

        void OnDestroy()
        {
            update?.OnCompleted();
            fixedUpdate?.OnCompleted();
            destroy?.OnNext(Unit.Default);
            destroy?.OnCompleted();
            if (disposeOnDestroy != null) foreach (var d in disposeOnDestroy) d.Dispose();
        }

        public IObservable<Unit> UpdateAsObservable() => update ??= new Subject<Unit>();
        public IObservable<Unit> FixedUpdateAsObservable() => fixedUpdate ??= new Subject<Unit>();
        public IObservable<Unit> OnDestroyAsObservable() => destroy ??= new Subject<Unit>();
        internal void AddDisposable(System.IDisposable d) => (disposeOnDestroy ??= new List<System.IDisposable>()).Add(d);
    }
}

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription when the component's GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : System.IDisposable
        {
            if (component == null) disposable.Dispose();
            else Triggers.ObservableUpdateTrigger.Of(component).AddDisposable(disposable);
            return disposable;
        }
    }
}
