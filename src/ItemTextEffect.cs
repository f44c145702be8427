/*
 * Pooled floating number like the hurt text, drawn upPos above the given position and fixed at a
 * 1.5 second animation. Alpha is set back to 1 both when it starts and on return to the pool, so
 * the fade from a previous use never carries over.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;

public class ItemTextEffect : PoolableBase
{
    public TextMeshPro text;
    public SpriteRenderer icon;
    public float upAmount = 1f;

    public float upPos = 1f;

    Vector3 hidePos = new Vector3(1000, 1, 0);

    public IObservable<Unit> FlowText(int value, Vector3 position)
    {
        // Restores full alpha before reuse, since the previous fade ended at 0.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);

        text.text = value.ToString();
        transform.position = position + Vector3.up * upPos;

        return Observable.FromCoroutine(textAnim);
    }

     IEnumerator textAnim()
    {
        float duration = 1.5f;

        text.transform.DOScale(0.98f * Vector3.one, duration);
        text.DOFade(0, duration);
        
        // Completion waits for the move; the scale and fade tweens run for the same time.
        var tw = this.transform.DOMoveY(this.transform.position.y + upAmount, duration);
        yield return tw.WaitForCompletion();
    }

    public override void OnBeforeRent()
    {
    }

    public override void OnBeforeReturn()
    {
        Reset();
    }

    public void Reset()
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        text.text = string.Empty;
        text.transform.localScale = Vector3.one;
        // Parks the object at hidePos while it sits in the pool.
        transform.position = hidePos;
    }
}
