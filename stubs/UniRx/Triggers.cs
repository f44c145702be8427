// Stand-in for UniRx (Reactive Extensions for Unity): UniRx.Triggers (engine messages as streams, through
// plain components the engine calls by reflection) and the UI Button's OnClickAsObservable.
extern alias SystemReactive;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = SystemReactive::System.Reactive.Linq.Observable;
using RxDisposable = SystemReactive::System.Reactive.Disposables.Disposable;

namespace UniRx.Triggers
{
    // Disposes what AddTo gave it when its GameObject is destroyed.
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        bool calledDestroy;
        readonly CompositeDisposable disposablesOnDestroy = new CompositeDisposable();

        void OnDestroy()
        {
            if (calledDestroy) return;
            calledDestroy = true;
            disposablesOnDestroy.Dispose();
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (calledDestroy) disposable.Dispose(); else disposablesOnDestroy.Add(disposable);
        }
    }

    // Triggers complete their streams when their object is destroyed.
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        void OnDestroy() => RaiseOnCompletedOnDestroy();
        protected abstract void RaiseOnCompletedOnDestroy();
    }

    /// <summary>
    /// Streams only OnDisable; UniRx's ObservableEnableTrigger also offers OnEnableAsObservable.
    /// </summary>
    public class ObservableEnableTrigger : ObservableTriggerBase
    {
        Subject<Unit> onDisable;
        void OnDisable() => onDisable?.OnNext(Unit.Default);
        public IObservable<Unit> OnDisableAsObservable() => onDisable ??= new Subject<Unit>();
        protected override void RaiseOnCompletedOnDestroy() => onDisable?.OnCompleted();
    }

    public class ObservableTrigger2DTrigger : ObservableTriggerBase
    {
        Subject<Collider2D> onEnter, onExit;
        void OnTriggerEnter2D(Collider2D other) => onEnter?.OnNext(other);
        void OnTriggerExit2D(Collider2D other) => onExit?.OnNext(other);
        public IObservable<Collider2D> OnTriggerEnter2DAsObservable() => onEnter ??= new Subject<Collider2D>();
        public IObservable<Collider2D> OnTriggerExit2DAsObservable() => onExit ??= new Subject<Collider2D>();
        protected override void RaiseOnCompletedOnDestroy() { onEnter?.OnCompleted(); onExit?.OnCompleted(); }
    }

    public class ObservableCollision2DTrigger : ObservableTriggerBase
    {
        Subject<Collision2D> onEnter;
        void OnCollisionEnter2D(Collision2D collision) => onEnter?.OnNext(collision);
        public IObservable<Collision2D> OnCollisionEnter2DAsObservable() => onEnter ??= new Subject<Collision2D>();
        protected override void RaiseOnCompletedOnDestroy() => onEnter?.OnCompleted();
    }

    public static class ObservableTriggerExtensions
    {
        static T Get<T>(GameObject go) where T : Component
        {
            var t = go.GetComponent<T>();
            return t != null ? t : go.AddComponent<T>();
        }

        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this GameObject gameObject)
            => gameObject == null ? Rx.Empty<Collider2D>() : Get<ObservableTrigger2DTrigger>(gameObject).OnTriggerEnter2DAsObservable();

        public static IObservable<Collider2D> OnTriggerExit2DAsObservable(this GameObject gameObject)
            => gameObject == null ? Rx.Empty<Collider2D>() : Get<ObservableTrigger2DTrigger>(gameObject).OnTriggerExit2DAsObservable();

        public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this GameObject gameObject)
            => gameObject == null ? Rx.Empty<Collision2D>() : Get<ObservableCollision2DTrigger>(gameObject).OnCollisionEnter2DAsObservable();

        // A destroyed component is as good as disabled and destroyed: one Unit at once.
        public static IObservable<Unit> OnDisableAsObservable(this Component component)
            => component == null ? Rx.Return(Unit.Default) : Get<ObservableEnableTrigger>(component.gameObject).OnDisableAsObservable();
    }
}

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(o =>
        {
            UnityAction click = () => o.OnNext(Unit.Default);
            button.onClick.AddListener(click);
            return RxDisposable.Create(() => button.onClick.RemoveListener(click));
        });
    }
}
