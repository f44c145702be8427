/*
 * Asset that holds a reactive float; MainManager resets the one used as bossHp to zero at each
 * game start.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "FloatValue", menuName = "Data/FloatValue", order = 0)]
public class FloatValue : ScriptableObject
{
    public FloatReactiveProperty prop = new FloatReactiveProperty();
}
