/*
 * Asset, created from the Spawn menu, holding an array of enemy spawn configurations.
 */
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "SpawnEnemyCfgList",menuName =" Spawn/SpawnEnemyCfgList",order =0)]
public class SpawnEnemyCfgList : ScriptableObject
{
    public SpawnEnemyCfg[] enemys;
}
