/*
 * Places only the first prefab in the list, and only when an AdBox ad is ready. Otherwise the slot
 * stays empty.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName ="ChooseAdsBoxCfg",menuName ="Data/ChooseAdsBoxCfg")]
public class ChooseAdsBoxCfg : ChooseBoxCfg {
    public override void PutOnMap(Transform parent,Vector3 pos)
    {
        // 应该等广告加载出来才可以显示广告盒子
        if(AdsManager.Instance!=null && AdsManager.Instance.IsReady(AdsType.AdBox) )
        {
            var adsCube = prefabs[0].prefab;
            // The weights in prefabs are ignored here; the first entry is always used.
            Box box = UnityEngine.Object.Instantiate(adsCube, parent);
            box.transform.localPosition = pos;
            box.Init();
        }        
    }
}
