/*
 * A UI button that grants an IAdsReward through a rewarded ad of adsType. With an AdsManager, a
 * click hides the button and shows the ad if one is ready, and the closed result picks OnAdsReward
 * or OnNoReward. Without one, a click hides the button and rewards at once. Clicks within one
 * second of a handled click are dropped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class AdsButton : MonoBehaviour
{
    public UnityEngine.UI.Button adsBtn;
    public AdsType adsType = AdsType.AdBox;
    public IAdsReward rewardInterface;

    private void Start()
    {
        if(AdsManager.Instance != null)
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                OnAds();
            }).AddTo(this);

            AdsManager.Instance.AdsStateResutOb(adsType)
                .Subscribe(t => OnAdsStateChange(t.Item1, t.Item2))
                .AddTo(this);
        }
        else
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                adsBtn.gameObject.SetActive(false);
                OnAdsRewarded();
            }).AddTo(this);
        }
        
    }


    /// <summary>
    /// 只在激励视频有准备好的时候显示
    /// </summary>
    public void Init()
    {
        if (AdsManager.Instance != null)
        {
            adsBtn.gameObject.SetActive(AdsManager.Instance.IsReady(adsType));
        }
    }

    void OnAds()
    {
        // The button is hidden before the readiness check, so if no ad is ready it stays hidden
        // and nothing is shown.
        adsBtn.gameObject.SetActive(false);

        if (AdsManager.Instance.IsReady(adsType))
        {
            AdsManager.Instance.ShowAd(adsType);
        }
    }

    private void OnAdsStateChange(AdsState state, AdsResult result)
    {
        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(adsType);
            }
            if (result == AdsResult.Rewarded)
            {
                OnAdsRewarded();
            }
            else
            {
                OnNoReward();
            }
        }
    }

    void OnAdsRewarded()
    {
        if(rewardInterface != null)
        {
            // The reward is always given Vector3.zero as its position.
            rewardInterface.OnAdsReward(Vector3.zero);
        }
    }

    void OnNoReward()
    {
        if(rewardInterface != null)
        {
            rewardInterface.OnNoReward();
        }
        
    }
}
