using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared group of the players present.
/// </summary>
[CreateAssetMenu(fileName = "PositionGroupValue", menuName = "Data/PositionGroupValue", order = 0)]
public class PositionGroupValue : ScriptableObject
{
    public List<GameObject> prop = new List<GameObject>();

    public void Add(GameObject obj)
    {
        prop.Add(obj);
    }
}
