/*
 * Activates the effect only while the integer signal equals zero, and deactivates it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class IntValueEqualZeroToggle : MonoBehaviour
{
    public IntValue signal;
    public GameObject effect;
    void Start()
    {
        signal.prop.Select(v => v == 0).Subscribe(b => {
            effect.SetActive(b);
        }).AddTo(this);
    }
}
