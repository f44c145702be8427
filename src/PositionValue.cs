using UnityEngine;
using UniRx;

/// <summary>
/// Shared position asset that follows one object, such as the player.
/// </summary>
[CreateAssetMenu(fileName = "PositionValue", menuName = "Data/PositionValue", order = 0)]
public class PositionValue : ScriptableObject
{
    public ReactiveProperty<Vector3> prop = new ReactiveProperty<Vector3>();

    /// <summary>
    /// Checks the object's position every frame and stops when the object is destroyed.
    /// </summary>
    public void Init(GameObject obj)
    {
        obj.transform.ObserveEveryValueChanged(t => t.position)
            .Subscribe(p => prop.Value = p)
            .AddTo(obj.transform);
    }
}
