/*
 * Shows the object picked by the integer signal index.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class WeaponFireJoystickSwitch : MonoBehaviour
{
    public IntValue signal;
    public GameObject[] objs;
    void Start()
    {
        signal.prop.Subscribe(t => {
            OnSwitch(t);
        }).AddTo(this);
    }
    void OnSwitch(int type)
    {
        // Clamped to objs.Length, so values past the end show none, while negatives show index 0.
        int found = Mathf.Clamp(type, 0, objs.Length);
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(found == i);
        }
    }
}
