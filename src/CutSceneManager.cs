/*
 * Runs a level-intro cut scene. It shows a one-based level label, reports the level start, then
 * either shows an end ad or waits durationTime seconds before telling MainManager the scene is
 * over. When an ad is shown, the wait only begins after the ad closes.
 */
using UniRx;
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
public class CutSceneManager : MonoBehaviour
{
    public LevelModel levelModel;
    public TextMeshPro levelText;
    public bool hasAd;
    public float durationTime = 5;
    void Start() {
        // Stored values are zero-based, so chapter 0 with travel count 2 displays "1 - 3".
        if (levelText != null && levelModel != null) {
            levelText.text = string.Format("{0} - {1}", 
            levelModel.chapterNum.Value + 1, 
            levelModel.travelBossCount.Value + 1);
        }
        if (AnalyticManager.Instance != null)
        {
            AnalyticManager.Instance.OnEnterMap();
        }

        // Showing the ad needs hasAd, at least one boss travel done, a one-in-ten roll (integer
        // Range excludes the upper bound 10) and a ready ad; otherwise the plain timer path runs.
        if (hasAd && levelModel.travelBossCount.Value > 0 && 
            UnityEngine.Random.Range(0, 10) == 0 && 
            AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.end))
        {
            AdsManager.Instance.AdsStateResutOb(AdsType.end).Subscribe(t=> {
                OnAdsStateChange(t.Item1, t.Item2);
            }).AddTo(this);
            AdsManager.Instance.ShowAd(AdsType.end);
        }
        else {
            Observable.Timer(TimeSpan.FromSeconds(durationTime)).Subscribe(_ =>
            {
                OnEnd();
            });
        }
    }

    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        // Other ad states are ignored; only closing the ad reports it and starts the closing
        // timer.
        if (state == AdsState.Closed) {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(AdsType.end);
            }
            Observable.Timer(TimeSpan.FromSeconds(durationTime)).Subscribe(s =>
            {
                OnEnd();
            });
        }
    }

    private void OnEnd()
    {   
        if(MainManager.Instance != null)
            MainManager.Instance.OnCutSceneEnd();
    }
}
