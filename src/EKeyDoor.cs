using System;
using CnControls;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

/// <summary>
/// Door entered by pressing the E button while the player stands in its trigger.
/// </summary>
public class EKeyDoor : MonoBehaviour
{
    protected ReactiveProperty<bool> playerInTrigger = new ReactiveProperty<bool>();

    protected virtual void Start()
    {
        this.gameObject
            .OnTriggerEnter2DAsObservable()
            .Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => playerInTrigger.Value = true)
            .AddTo(this);
        this.gameObject
            .OnTriggerExit2DAsObservable()
            .Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => playerInTrigger.Value = false)
            .AddTo(this);
        // Presses within 0.5 s of the last one are dropped, so one press enters once.
        Observable.EveryUpdate()
            .Where(_ => playerInTrigger.Value && CnInputManager.GetButtonDown("EButton"))
            .ThrottleFirst(TimeSpan.FromSeconds(0.5f))
            .Subscribe(_ => EnterMap())
            .AddTo(this);
    }

    protected virtual void EnterMap()
    {
    }
}
