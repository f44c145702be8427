using UnityEngine;
using UniRx;

/// <summary>
/// Shared 2D axis asset, such as the move and fire sticks.
/// </summary>
[CreateAssetMenu(fileName = "Vector2Value", menuName = "Data/Vector2Value", order = 0)]
public class Vector2Value : ScriptableObject
{
    public ReactiveProperty<Vector2> prop = new ReactiveProperty<Vector2>();
}
