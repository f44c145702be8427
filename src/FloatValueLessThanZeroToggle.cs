/*
 * Activates the effect while the signal value is zero or below, and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class FloatValueLessThanZeroToggle : MonoBehaviour
{
    public FloatValue signal;
    public GameObject effect;
    void Start()
    {
        signal.prop.Select(v => v <= 0).Subscribe(b => {
            effect.SetActive(b);
        }).AddTo(this);
    }
}
