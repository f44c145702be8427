/*
 * One chapter, holding its bgm, a cutscene door and an ordered list of map doors indexed by travel
 * count. With 3 doors, a count of 5 uses door 2, and IsNextChapter turns true from count 3.
 */
using UnityEngine;
using UniRx;

[System.Serializable]
public class OneLevel
{
    public AudioClipVolume bgm;
    public MapDoorCfg cutSceneDoor;
    public MapDoorCfg[] MapDoors;

    public MapDoorCfg GetMapDoorCfg(int travelTime)
    {
        int index = Mathf.Clamp(travelTime, 0, MapDoors.Length - 1);
        return MapDoors[index];
    }

    public bool IsNextChapter(int travelTime)
    {
        return travelTime >= MapDoors.Length;
    }
}
