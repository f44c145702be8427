using System;
using UniRx;
using UnityEngine;

/// <summary>
/// A pooled one-shot effect: shown where Init puts it and handed back to its pool after duration
/// seconds of game time.
/// </summary>
public class TimerEffect : MonoBehaviour
{
    public float duration = 1f;

    public void Init(ObjectPooler<TimerEffect> pool, Vector3 pos, Quaternion rot)
    {
        transform.position = pos;
        transform.rotation = rot;
        Observable.Timer(TimeSpan.FromSeconds(duration))
            .Subscribe(_ => pool.Return(this))
            .AddTo(this);
    }
}
