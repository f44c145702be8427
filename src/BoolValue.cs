/*
 * Asset that holds a reactive bool, which other components can read or subscribe to.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "BoolValue", menuName = "Data/BoolValue", order = 0)]
public class BoolValue: ScriptableObject
{
    public BoolReactiveProperty prop = new BoolReactiveProperty();
}
