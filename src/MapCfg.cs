/*
 * Per-map settings asset. playerMoveType sets every player's movement mode and whether GameManager
 * shows its UI.
 */
using UnityEngine;

public enum PlayerMoveType
{
    onMobile, onFoot
}

[CreateAssetMenu(fileName = "MapCfg", menuName = "Data/MapCfg", order = 0)]
public class MapCfg : ScriptableObject
{
    public PlayerMoveType playerMoveType;
    public float reGenInterval = 300f;
    public int reGenNum = 3;
}
