/*
 * Spawns scrolling cover objects at preset points and moves each one back to this spawn point once
 * it passes recyclePos on the x axis. Each object gets this point's speed ratio, and its position
 * is checked every 30 Update frames.
 */
using UnityEngine;
using UniRx;
using System;
using System.Runtime.CompilerServices;

public class CoverSpawnPt : MonoBehaviour
{
    // 在前进方向上一定距离生成
    public float speedRatio = 1;
    public Transform recyclePos;
    public CoverScrollObj prefab;
    public Transform[] initPoses;    

    void Start()
    {
        // init y position
        Vector3 position = transform.localPosition;
        // Matches the spawn point's local y to the prefab's, so objects moved back here keep the
        // prefab's height.
        position.y = prefab.transform.localPosition.y;
        transform.localPosition = position;

        for (int i = 0; i < initPoses.Length; i++)
        {
            var c = GameObject.Instantiate(prefab, initPoses[i]);
            c.transform.localPosition = Vector3.zero;
            PutOnMap(c);
        }
    }
    public void PutOnMap(CoverScrollObj obj)
    {
        obj.Init(speedRatio);
        // Because the check runs only every 30 frames, an object may travel past recyclePos for up
        // to 30 frames before it is moved.
        Observable.IntervalFrame(30, FrameCountType.Update)
            .Select(t => obj.transform.position.x < recyclePos.position.x)
            .Where(t => t)
            .Subscribe(_ =>
            {
                OnHitRecycle(obj);
            }, ex =>
            {
            });
    }
    void OnHitRecycle(CoverScrollObj obj)
    {
        // Moves the object in world space. It keeps scrolling at its current speed.
        obj.transform.position = this.transform.position;
    }
}
