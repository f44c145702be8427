/*
 * Drives map generation from a MonoBehaviour. GenerateMap clears the brush, picks a seed, asks
 * mapSetting for a tile grid and renders it through MapFunctions.RenderMapTile. PutOn then has
 * mapSetting place objects. Each stage is pushed to stateStream, which GenerateState exposes as an
 * observable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

// Calls functions to generate our map. 
public class LevelGenerator : MonoBehaviour, IPutable
{
    [Tooltip("Width of our map")] public int width;
    [Tooltip("Height of our map")] public int height;

    [Tooltip("The settings of our map")] public MapSettings mapSetting;
    public DungeonBrush brush;

    public ReactiveProperty<MapGenerateState> stateStream = new ReactiveProperty<MapGenerateState>();
     
    void Start()
    {
        stateStream.Value = MapGenerateState.Start;
    }

    [ExecuteInEditMode]
    public void GenerateMap()
    {
        ClearMap();
        // With randomSeed set, the seed is Time.time at the moment of the call; otherwise the
        // stored mapSetting.seed is used.
        float seed = 0;
        if (mapSetting.randomSeed)
        {
            seed = Time.time;
        }
        else
        {
            seed = mapSetting.seed;
        }

        stateStream.Value = MapGenerateState.Creating;
        var map = mapSetting.GenerateMapTile(transform, seed);

        
        stateStream.Value = MapGenerateState.RenderMap;
        MapFunctions.RenderMapTile(map,brush);
        stateStream.Value = MapGenerateState.AfterRenderMap;
    }

    //Get Vector3 Position for an gameobject list
    List<Vector3Int> GetVector3IntList(int[,] map)
    {
        List<Vector3Int> vecList = new List<Vector3Int>();
        // The loops stop before the upper bounds, so the last row and column are left out; each
        // cell's value is stored in z.
        int maxX = map.GetUpperBound(0);
        int maxY = map.GetUpperBound(1);
        for (int y = 0; y < maxY; y++)
        {
            for (int x = 0; x < maxX; x++)
            {

                vecList.Add(new Vector3Int(x, y, map[x, y]));
            }
        }
        return vecList;
    }

    public IObservable<MapGenerateState> GenerateState()
    {
        return stateStream.AsObservable();
    }

    public void ClearMap()
    {
        brush.ClearAllTiles();
    }

    public void PutOn(MapManager map)
    {
        // Spawning and End bracket the placement call and follow the render states set by
        // GenerateMap.
        stateStream.Value = MapGenerateState.Spawning;
        mapSetting.PutOn(map);
        stateStream.Value = MapGenerateState.End;
    }
}
