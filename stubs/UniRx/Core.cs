// Stand-in for UniRx (Reactive Extensions for Unity): Unit, Subject, CompositeDisposable and the
// MessageBroker (a fresh Default broker for each play session, on Host.Resetting).
extern alias SystemReactive;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Subject hands every call straight to a System.Reactive subject, and MessageBroker keeps one
    /// such subject per message type, made on the first Receive.
    /// </summary>
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    public sealed class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly SystemReactive::System.Reactive.Subjects.Subject<T> inner = new SystemReactive::System.Reactive.Subjects.Subject<T>();
        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public int Count => items.Count;
        public bool IsReadOnly => false;

        // Once disposed, whatever is added is disposed at once.
        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (disposed) item.Dispose(); else items.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            // A null item just gives false here, unlike UniRx, which throws ArgumentNullException.
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        // Disposes and forgets what it holds; stays usable.
        public void Clear()
        {
            var held = items.ToArray();
            items.Clear();
            foreach (var d in held) d.Dispose();
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) => items.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => ((IEnumerable<IDisposable>)items.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // Messages go to the receivers of exactly their type.
    public class MessageBroker
    {
        public static MessageBroker Default { get; private set; } = new MessageBroker();
        static MessageBroker() { Host.Resetting += () => Default = new MessageBroker(); }

        /// <summary>
        /// No lock guards this table, unlike UniRx's broker, which locks around it.
        /// </summary>
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            if (subjects.TryGetValue(typeof(T), out var s)) ((Subject<T>)s).OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var s)) subjects[typeof(T)] = s = new Subject<T>();
            return ((Subject<T>)s).AsObservable();
        }
    }
}
