using UnityEngine;
using UniRx;

/// <summary>
/// Shared signal asset, such as the player's skill button.
/// </summary>
[CreateAssetMenu(fileName = "UnitValue", menuName = "Data/UnitValue", order = 0)]
public class UnitValue : ScriptableObject
{
    public Subject<Unit> prop = new Subject<Unit>();
}
