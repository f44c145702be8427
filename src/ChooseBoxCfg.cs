/*
 * Picks a box prefab by weight, instantiates it under a parent at a local position, and calls its
 * Init.
 */
using System;
using UnityEngine;


[Serializable]
public class WeightBox
{
    public Box prefab;
    public int weight;
}
// 盒子
[CreateAssetMenu(fileName = "ChooseBoxCfg", menuName = "Data/ChooseBoxCfg")]
public class ChooseBoxCfg : ScriptableObject
{
    // 每次生成的box都不太相同
    public WeightBox[]  prefabs;
    public virtual void PutOnMap(Transform parent, Vector3 pos)
    {
        Box prefab = RandomBox(prefabs);
        var box = UnityEngine.Object.Instantiate(prefab, parent);
        box.transform.localPosition = pos;
        box.Init();
    }
    /// <summary>
    /// Uses the same scheme as BoxCfg.GetRandomItem. Weights 2 and 1 send rolls 0–1 to the first
    /// prefab and roll 2 to the second. If all weights are 0, the first prefab is used.
    /// </summary>
    public Box RandomBox(WeightBox[] boxArray)
    {
        int totalWeight = 0;
        for (int i = 0; i < boxArray.Length; i++)
        {
            totalWeight += boxArray[i].weight;
        }
        int index = UnityEngine.Random.Range(0, totalWeight);
        int init = 0;
        for (int i = 0; i < boxArray.Length; i++)
        {
            init += boxArray[i].weight;
            if (index < init)
            {
                return boxArray[i].prefab;
            }
        }
        return boxArray[0].prefab;
    }
}
