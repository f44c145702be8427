/*
 * Swaps two objects by scale on a bool signal: true grows onObj to full size and shrinks offObj to
 * zero over 0.1 seconds, and false does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class PlayerEffectSwitch : MonoBehaviour
{
    public BoolValue signal;
    public GameObject onObj, offObj;
    void Start()
    {
        signal.prop.Subscribe(b => {
            OnSwitch(b);
        }).AddTo(this);
    }
    void OnSwitch(bool sig)
    {
        onObj.transform.DOScale(sig ? Vector3.one : Vector3.zero, 0.1f);
        offObj.transform.DOScale(sig ? Vector3.zero : Vector3.one, 0.1f);
    }
}
