/*
 * Puts boxOnMapCount boxes on randomly chosen slots from boxList, handing each slot to
 * RandomBoxCfg to fill.
 */
using System;
using UnityEngine;
using UniRx;


public class BoxSpawnPt : MonoBehaviour, IPutable
{
    public int boxOnMapCount = 0;
    public RandomBoxCfg randomBoxCfg;
    public Transform[] boxList;
    public void PutOn(MapManager map)
    {
        Shuffle();
        for (int i = 0; i < boxOnMapCount; i++)
        {
            Transform p = boxList[i];
            // 随机一个box放上去  
            randomBoxCfg.PutOnMap(p, map);
        }
    }

    /// <summary>
    /// Swaps each slot with a random one. PutOn then uses the first boxOnMapCount slots, so that
    /// count must not exceed the array length.
    /// </summary>
    void Shuffle()
    {
        for (int i = 0; i < boxList.Length; i++)
        {
            Transform temp = boxList[i];
            int index = UnityEngine.Random.Range(0, boxList.Length);
            boxList[i] = boxList[index];
            boxList[index] = temp;
        }
    }

}
