// Stand-in for UniRx (Reactive Extensions for Unity): the Observable operators and Subscribe/AddTo
// extensions the scripts call. Plain Rx operators hand on to System.Reactive; time operators use the
// game-time scheduler, frame operators the engine loop's frames (see Scheduling.cs).
extern alias SystemReactive;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx.Triggers;
using Rx = SystemReactive::System.Reactive.Linq.Observable;
using RxSubscribe = SystemReactive::System.ObservableExtensions;
using RxDisposable = SystemReactive::System.Reactive.Disposables.Disposable;
using BooleanDisposable = SystemReactive::System.Reactive.Disposables.BooleanDisposable;

namespace UniRx
{
    public static partial class Observable
    {
        // ---- subscribing ----
        public static IDisposable Subscribe<T>(this IObservable<T> source) => RxSubscribe.Subscribe(source);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => RxSubscribe.Subscribe(source, onNext);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
            => RxSubscribe.Subscribe(source, onNext, onError);

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        // Disposed when the component's GameObject is destroyed (at once when it already is).
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            var trigger = component.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }

        // ---- plain operators (System.Reactive) ----
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
        public static IObservable<T> Last<T>(this IObservable<T> source) => Rx.LastAsync(source);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);
        public static IObservable<TR> CombineLatest<TL, TRight, TR>(this IObservable<TL> left, IObservable<TRight> right, Func<TL, TRight, TR> selector)
            => Rx.CombineLatest(left, right, selector);
        public static IObservable<TR> Zip<TL, TRight, TR>(this IObservable<TL> left, IObservable<TRight> right, Func<TL, TRight, TR> selector)
            => Rx.Zip(left, right, selector);

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => new ReactiveProperty<T>(source);

        // ---- game time ----
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Defer(() => Rx.Timer(dueTime, GameScheduler.Current));
        public static IObservable<long> Interval(TimeSpan period) => Rx.Defer(() => Rx.Interval(period, GameScheduler.Current));

        // Passes a value, then drops the values that come within dueTime of it.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Create<T>(o =>
        {
            GameScheduler gateClock = null;
            var openAt = DateTimeOffset.MinValue;
            return RxSubscribe.Subscribe(source, x =>
            {
                var clock = GameScheduler.Current;
                if (clock == gateClock && clock.Now < openAt) return;
                gateClock = clock;
                openAt = clock.Now + dueTime;
                o.OnNext(x);
            }, o.OnError, o.OnCompleted);
        });

        // ---- frames ----
        public static IObservable<long> EveryUpdate() => EveryFrame(FrameCountType.Update);
        public static IObservable<long> EveryFixedUpdate() => EveryFrame(FrameCountType.FixedUpdate);

        static IObservable<long> EveryFrame(FrameCountType type) => Rx.Create<long>(o =>
        {
            long n = 0;
            return FrameLoop.Add(type, () => o.OnNext(n++));
        });

        public static IObservable<long> TimerFrame(int dueFrameCount) => Rx.Create<long>(o =>
        {
            long at = FrameLoop.Now(FrameCountType.Update) + dueFrameCount;
            IDisposable tick = null;
            tick = FrameLoop.Add(FrameCountType.Update, () =>
            {
                if (FrameLoop.Count(FrameCountType.Update) < at) return;
                tick.Dispose();
                o.OnNext(0L);
                o.OnCompleted();
            });
            return tick;
        });

        public static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update) => Rx.Create<long>(o =>
        {
            long next = FrameLoop.Now(frameCountType) + intervalFrameCount, n = 0;
            return FrameLoop.Add(frameCountType, () =>
            {
                if (FrameLoop.Count(frameCountType) < next) return;
                next += intervalFrameCount;
                o.OnNext(n++);
            });
        });

        // Each value (and the completion) comes frameCount frames later; an error comes at once.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) => Rx.Create<T>(o =>
        {
            var pending = new Queue<(long at, Action emit)>();
            var tick = FrameLoop.Add(FrameCountType.Update, () =>
            {
                while (pending.Count > 0 && pending.Peek().at <= FrameLoop.Count(FrameCountType.Update)) pending.Dequeue().emit();
            });
            long Due() => FrameLoop.Now(FrameCountType.Update) + frameCount;
            var sub = RxSubscribe.Subscribe(source,
                x => pending.Enqueue((Due(), () => o.OnNext(x))),
                o.OnError,
                () => pending.Enqueue((Due(), o.OnCompleted)));
            return RxDisposable.Create(() => { sub.Dispose(); tick.Dispose(); });
        });

        // Passes a value, then drops the values of the next frameCount - 1 frames.
        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount) => Rx.Create<T>(o =>
        {
            long openAt = long.MinValue;
            return RxSubscribe.Subscribe(source, x =>
            {
                long now = FrameLoop.Now(FrameCountType.Update);
                if (now < openAt) return;
                openAt = now + frameCount;
                o.OnNext(x);
            }, o.OnError, o.OnCompleted);
        });

        // The current value at once, then each change seen at a frame; completes when a watched engine object is destroyed.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class => Rx.Create<TProperty>(o =>
        {
            var comparer = EqualityComparer<TProperty>.Default;
            var last = propertySelector(source);
            o.OnNext(last);
            IDisposable tick = null;
            tick = FrameLoop.Add(FrameCountType.Update, () =>
            {
                if (source is UnityEngine.Object uo && uo == null) { tick.Dispose(); o.OnCompleted(); return; }
                var now = propertySelector(source);
                if (comparer.Equals(now, last)) return;
                last = now;
                o.OnNext(now);
            });
            return tick;
        });

        // ---- engine bridges ----
        // Runs the coroutine on the dispatcher; Unit and completion when it ends.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) => Rx.Create<Unit>(o =>
        {
            var cancel = new BooleanDisposable();
            MainThreadDispatcher.Run(RunCoroutine(coroutine(), o, cancel));
            return cancel;
        });

        static IEnumerator RunCoroutine(IEnumerator routine, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (!cancel.IsDisposed)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { observer.OnError(e); yield break; }
                if (!more) break;
                yield return routine.Current;   // the engine's runner handles what the routine yields
            }
            if (cancel.IsDisposed) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // Emits the operation once it is done (checked at once, then every frame), then completes.
        public static IObservable<AsyncOperation> ToObservable(this AsyncOperation asyncOperation) => Rx.Create<AsyncOperation>(o =>
        {
            if (asyncOperation.isDone) { o.OnNext(asyncOperation); o.OnCompleted(); return RxDisposable.Empty; }
            IDisposable tick = null;
            tick = FrameLoop.Add(FrameCountType.Update, () =>
            {
                if (!asyncOperation.isDone) return;
                tick.Dispose();
                o.OnNext(asyncOperation);
                o.OnCompleted();
            });
            return tick;
        });

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
            => Rx.TakeUntil(source, target.OnDisableAsObservable());
    }
}
