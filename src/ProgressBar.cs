/*
 * Tweens an image's fill amount to follow a reactive float value.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core.Easing;
using DG.Tweening;

public class ProgressBar : MonoBehaviour
{
    public Image foregroundImage;
    
    public void Init(ReactiveProperty<float> floatProp)
    {
        // A negative value ends the subscription for good, and later values are ignored.
        floatProp.TakeWhile( x => x >= 0).Subscribe(x => OnValueChange(x)).AddTo(this);
    }

    void OnValueChange(float prop)
    { 
        foregroundImage.DOFillAmount(prop, 0.1f);
    }
}
