using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Keeps returned instances of one prefab inactive and wakes them again on Rent, so objects that
/// are spawned often are not instantiated each time.
/// </summary>
public class ObjectPooler<T> where T : Component
{
    T prefab;
    Transform parent;
    Stack<T> kept = new Stack<T>();

    public ObjectPooler(T aprefab) : this(aprefab, null)
    {
    }

    protected ObjectPooler(T aprefab, Transform aparent)
    {
        prefab = aprefab;
        parent = aparent;
    }

    public T Rent()
    {
        T item = null;
        // Kept instances destroyed meanwhile, for example by a scene load, are skipped.
        while (item == null && kept.Count > 0)
        {
            item = kept.Pop();
        }
        if (item == null)
        {
            item = Create();
        }
        item.gameObject.SetActive(true);
        OnBeforeRent(item);
        return item;
    }

    public void Return(T item)
    {
        OnBeforeReturn(item);
        item.gameObject.SetActive(false);
        kept.Push(item);
    }

    /// <summary>
    /// Instantiates count instances, perFrame of them each frame, and keeps them; emits once and
    /// completes when all are made.
    /// </summary>
    public IObservable<Unit> PreloadAsync(int count, int perFrame)
    {
        int frames = (count + perFrame - 1) / perFrame;
        return Observable.IntervalFrame(1)
            .Do(f =>
            {
                for (long i = f * perFrame; i < count && i < (f + 1) * perFrame; i++)
                {
                    Return(Create());
                }
            })
            .Where(f => f + 1 >= frames)
            .First()
            .Select(_ => Unit.Default);
    }

    T Create()
    {
        return parent != null ? UnityEngine.Object.Instantiate(prefab, parent) : UnityEngine.Object.Instantiate(prefab);
    }

    protected virtual void OnBeforeRent(T item)
    {
    }

    protected virtual void OnBeforeReturn(T item)
    {
    }
}
