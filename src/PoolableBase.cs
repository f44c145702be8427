using UnityEngine;

/// <summary>
/// A pooled actor: ActorPooler calls these when it hands the object out and when it takes it back.
/// </summary>
public abstract class PoolableBase : MonoBehaviour
{
    public abstract void OnBeforeRent();
    public abstract void OnBeforeReturn();
}
