/*
 * For each cell that GridInformation marks with the SwarmDifficulty property, picks a random
 * EnemyCfg and puts an enemy at the grid position plus that cell's local center, with z set to 0.
 * Without both GridInformation and Grid on the map, nothing spawns.
 */
using UniRx.Async;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random=UnityEngine.Random;
public class SwarmSpawner : MonoBehaviour,IPutable
{
    public const string k_SwarmDifficultyProperty="SwarmDifficulty";
    public EnemyCfg[] cfgs;
    public LocalPlayerValue localPlayer;
    public PlayerConfigLevelList levelList;
    public void PutOn(MapManager map)
    {
        var grid=map.GetComponent<GridInformation >();
        var gridLayout = map.GetComponent<Grid>();
        if(grid==null ||gridLayout==null)
            return;
        foreach(var pos in grid.GetAllPositions(k_SwarmDifficultyProperty))
        {
            // Random.Range with ints excludes the upper bound, so the index stays within
            // 0..Length-1.
            var e= cfgs[Random.Range(0,cfgs.Length)];
            var center= gridLayout.transform.position + gridLayout.GetCellCenterLocal(pos);
            center.z=0;
            if(e!=null)
                e.PutEnemy(center,map);
        }
    }
}
