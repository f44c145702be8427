/*
 * Asset that holds a reactive int, which other components can read or subscribe to.
 */
using UnityEngine;
using UniRx;


[CreateAssetMenu(fileName = "IntValue", menuName = "Data/IntValue", order = 0)]
public class IntValue : ScriptableObject
{
    public IntReactiveProperty prop = new IntReactiveProperty();
}
