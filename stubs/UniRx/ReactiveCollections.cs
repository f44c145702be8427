// Stand-in for UniRx (Reactive Extensions for Unity): ReactiveCollection and ReactiveDictionary
// (each with the add / remove / reset streams the scripts observe).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// This stub carries only the value; UniRx's CollectionAddEvent also carries the item's Index
    /// and prints it in ToString.
    /// </summary>
    public struct CollectionAddEvent<T>
    {
        public T Value { get; }
        public CollectionAddEvent(T value) { Value = value; }
        public override string ToString() => $"Value:{Value}";
    }

    /// <summary>
    /// As with the add event, the removed item's Index that UniRx reports is absent here.
    /// </summary>
    public struct CollectionRemoveEvent<T>
    {
        public T Value { get; }
        public CollectionRemoveEvent(T value) { Value = value; }
        public override string ToString() => $"Value:{Value}";
    }

    public class ReactiveCollection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        Subject<CollectionAddEvent<T>> added;
        Subject<CollectionRemoveEvent<T>> removed;
        Subject<Unit> reset;

        public int Count => items.Count;
        /// <summary>
        /// This stub's indexer is read-only. In UniRx the indexer can also set an item, which is
        /// reported through ObserveReplace.
        /// </summary>
        public T this[int index] => items[index];

        public void Add(T item)
        {
            items.Add(item);
            added?.OnNext(new CollectionAddEvent<T>(item));
        }

        public bool Remove(T item)
        {
            if (!items.Remove(item)) return false;
            removed?.OnNext(new CollectionRemoveEvent<T>(item));
            return true;
        }

        public void Clear()
        {
            items.Clear();
            reset?.OnNext(Unit.Default);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => added ??= new Subject<CollectionAddEvent<T>>();
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => removed ??= new Subject<CollectionRemoveEvent<T>>();
        public IObservable<Unit> ObserveReset() => reset ??= new Subject<Unit>();

        public List<T>.Enumerator GetEnumerator() => items.GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct DictionaryAddEvent<TKey, TValue>
    {
        public TKey Key { get; }
        public TValue Value { get; }
        public DictionaryAddEvent(TKey key, TValue value) { Key = key; Value = value; }
        public override string ToString() => $"Key:{Key} Value:{Value}";
    }

    public struct DictionaryRemoveEvent<TKey, TValue>
    {
        public TKey Key { get; }
        public TValue Value { get; }
        public DictionaryRemoveEvent(TKey key, TValue value) { Key = key; Value = value; }
        public override string ToString() => $"Key:{Key} Value:{Value}";
    }

    public class ReactiveDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        readonly Dictionary<TKey, TValue> inner = new Dictionary<TKey, TValue>();
        Subject<DictionaryAddEvent<TKey, TValue>> added;
        Subject<DictionaryRemoveEvent<TKey, TValue>> removed;
        Subject<Unit> reset;

        public int Count => inner.Count;
        public bool ContainsKey(TKey key) => inner.ContainsKey(key);

        // Setting a new key is an add; setting a present key replaces its value silently.
        public TValue this[TKey key]
        {
            get => inner[key];
            set
            {
                // UniRx's ReactiveDictionary reports an overwrite of a present key through
                // ObserveReplace, a stream this stub lacks.
                bool isNew = !inner.ContainsKey(key);
                inner[key] = value;
                if (isNew) added?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
            }
        }

        public bool Remove(TKey key)
        {
            if (!inner.TryGetValue(key, out var old)) return false;
            inner.Remove(key);
            removed?.OnNext(new DictionaryRemoveEvent<TKey, TValue>(key, old));
            return true;
        }

        public void Clear()
        {
            inner.Clear();
            reset?.OnNext(Unit.Default);
        }

        public IObservable<DictionaryAddEvent<TKey, TValue>> ObserveAdd() => added ??= new Subject<DictionaryAddEvent<TKey, TValue>>();
        public IObservable<DictionaryRemoveEvent<TKey, TValue>> ObserveRemove() => removed ??= new Subject<DictionaryRemoveEvent<TKey, TValue>>();
        public IObservable<Unit> ObserveReset() => reset ??= new Subject<Unit>();

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => inner.GetEnumerator();
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
