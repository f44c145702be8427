/*
 * Activates the effect object while the bool signal is true and deactivates it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class PlayerEffectToggle : MonoBehaviour
{
    public BoolValue signal;
    public GameObject effect;
    void Start()
    {
        signal.prop.Subscribe(b => {
            effect.SetActive(b);
        }).AddTo(this);
    }
}
