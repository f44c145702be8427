// Stand-in for UniRx (Reactive Extensions for Unity): ReactiveProperty and its Int/Float/Bool forms.
// Not [Serializable]: the engine's Instantiate leaves each clone its own initialiser instance.
extern alias SystemReactive;
using System;
using System.Collections.Generic;
using RxSubscribe = SystemReactive::System.ObservableExtensions;
using RxDisposable = SystemReactive::System.Reactive.Disposables.Disposable;

namespace UniRx
{
    // A value that tells its subscribers its current value at once, then every change
    // (setting an equal value is no change; SetValueAndForceNotify always tells).
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;

        T value;
        IObserver<T>[] observers = Array.Empty<IObserver<T>>();   // replaced, never changed: raising works on a snapshot
        bool disposed;
        readonly IDisposable sourceSubscription;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        // Follows the source (ToReactiveProperty).
        internal ReactiveProperty(IObservable<T> source)
        {
            sourceSubscription = RxSubscribe.Subscribe(source, x => Value = x, e => { foreach (var o in observers) o.OnError(e); });
        }

        public T Value
        {
            get => value;
            set
            {
                if (Comparer.Equals(this.value, value)) return;
                this.value = value;
                Raise();
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            Raise();
        }

        void Raise()
        {
            foreach (var o in observers) o.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed) { observer.OnCompleted(); return RxDisposable.Empty; }
            observer.OnNext(value);
            observers = Append(observers, observer);
            return RxDisposable.Create(() => observers = Array.FindAll(observers, o => o != observer));
        }

        static IObserver<T>[] Append(IObserver<T>[] list, IObserver<T> item)
        {
            var copy = new IObserver<T>[list.Length + 1];
            list.CopyTo(copy, 0);
            copy[list.Length] = item;
            return copy;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            sourceSubscription?.Dispose();
            var held = observers;
            observers = Array.Empty<IObserver<T>>();
            foreach (var o in held) o.OnCompleted();
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }

    /// <summary>
    /// Unlike UniRx's BoolReactiveProperty, which also has a constructor taking an initial value,
    /// this stub has only the parameterless one, so each instance starts false.
    /// </summary>
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
    }
}
