/*
 * Serializable per-level player stats, one per PlayerConfigLevelList entry; a default instance
 * with these field values stands in for out-of-range levels.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class PlayerConfig 
{
    public float luckyRatio;
    public int hp = 100;
    public int exp = 1;
    public int money = 10;
	public float damage = 5;  
    public float attackPerSecond = 10;
    public float moveSpeed = 5;
    public float bigAttack = 2;
    public float bigAttackPossibility = 0.1f;
    public float curePerSecond = 2f;
    public float hideRatio = 0.3f;
    public float jumpCoolTime = 1;
}
