/*
 * Places AdBox boxes on a map only while an AdBox ad is ready. The spawn points are shuffled, and
 * the first boxOnMapCount of them each get a box from randomBoxCfg.
 */
using UnityEngine;

public class AdsBoxSpawnPt : MonoBehaviour, IPutable
{
    public int boxOnMapCount = 0;                 //生成箱子个数
    public RandomBoxCfg randomBoxCfg;
    public Transform[] boxList;


    public void PutOn(MapManager map)
    {
        if (AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            Shuffle();
            // boxOnMapCount must not exceed boxList.Length, or boxList[i] throws.
            for (int i = 0; i < boxOnMapCount; i++)
            {
                var pt = boxList[i];
                randomBoxCfg.PutOnMap(pt, map);
            }
        }
    }

    void Shuffle()
    {
        for (int i = 0; i < boxList.Length; i++)
        {
            var tmp = boxList[i];
            int j = UnityEngine.Random.Range(0, boxList.Length);
            boxList[i] = boxList[j];
            boxList[j] = tmp;
        }
    }
}
