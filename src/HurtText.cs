/*
 * Pooled floating number that shows a value at a world position, then rises, shrinks slightly and
 * fades out. FlowText returns an observable that completes when the rise ends. OnBeforeReturn
 * resets the text, scale, position and alpha, so the next rental starts fully visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class HurtText : PoolableBase
{
    public TextMeshPro text;

    Vector3 hidePos = new Vector3(1000, 1, 0);

    public IObservable<Unit> FlowText(int value, Vector3 position)
    {
        text.text = value.ToString();
        transform.position = position;

        // The coroutine starts only when the returned observable is subscribed.
        return Observable.FromCoroutine(textAnim);
    }

    public float upAmount = 1f;
    public float duration = 1.5f;

    IEnumerator textAnim()
    {
        // Scale and fade run alongside the move for the same duration; only the move tween is
        // awaited.
        text.transform.DOScale(0.98f * Vector3.one, duration);
        text.DOFade(0, duration);
        
        var tw = this.transform.DOMoveY(this.transform.position.y + upAmount, duration);
        yield return tw.WaitForCompletion();
    }

    /// <summary>
    /// Restores alpha to 1 because DOFade left it at 0, and parks the object at hidePos.
    /// </summary>
    public void Reset()
    {
        text.text = string.Empty;
        text.transform.localScale = Vector3.one;
        transform.position = hidePos;
        Color c = text.color;
        c.a = 1;
        text.color = c;
    }

    public override void OnBeforeRent()
    {
        
    }

    public override void OnBeforeReturn()
    {
        Reset();
    }
}
