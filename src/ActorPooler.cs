using UnityEngine;

/// <summary>
/// A pool of PoolableBase actors that are told before they are rented and returned.
/// </summary>
public class ActorPooler<T> : ObjectPooler<T> where T : PoolableBase
{
    public ActorPooler(T aprefab, Transform aparent = null) : base(aprefab, aparent)
    {
    }

    protected override void OnBeforeRent(T item)
    {
        item.OnBeforeRent();
    }

    protected override void OnBeforeReturn(T item)
    {
        item.OnBeforeReturn();
    }
}
