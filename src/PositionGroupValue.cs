using UnityEngine;
using UniRx;
using UniRx.Triggers;

/// <summary>
/// Shared group of the players present; each leaves it when destroyed.
/// </summary>
[CreateAssetMenu(fileName = "PositionGroupValue", menuName = "Data/PositionGroupValue", order = 0)]
public class PositionGroupValue : ScriptableObject
{
    public ReactiveCollection<GameObject> prop = new ReactiveCollection<GameObject>();

    public void Add(GameObject obj)
    {
        prop.Add(obj);
        obj.transform.OnDestroyAsObservable().Subscribe(_ => prop.Remove(obj));
    }
}
