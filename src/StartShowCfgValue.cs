using UnityEngine;

/// <summary>
/// Start show settings asset; MainManager only holds it.
/// </summary>
[CreateAssetMenu(fileName = "StartShowCfgValue", menuName = "Data/StartShowCfgValue", order = 0)]
public class StartShowCfgValue : ScriptableObject
{
}
