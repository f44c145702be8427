/*
 * A rewarded-ad button that reports outcomes as a bool stream instead of calling a reward asset.
 * It sends true when a closed ad was rewarded, or straight on click when there is no AdsManager.
 * It sends false when the ad closed with Error or Skip. Callers subscribe through
 * OnAdsClickRewardObservable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class AdsButtonObservable : MonoBehaviour
{
    public UnityEngine.UI.Button adsBtn;
    public AdsType adsType = AdsType.AdBox;

    Subject<bool> rewardSignal = new Subject<bool>();

    private void Start()
    {
        if (AdsManager.Instance != null)
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                OnAds();
            }).AddTo(this);

            AdsManager.Instance.AdsStateResutOb(adsType)
                .Subscribe(t => OnAdsStateChange(t.Item1, t.Item2))
                .AddTo(this);


            // Visible only while an ad of adsType is ready; without an AdsManager the button keeps
            // its scene state.
            adsBtn.gameObject.SetActive(AdsManager.Instance.IsReady(adsType));
        }
        else
        {
            adsBtn.OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                adsBtn.gameObject.SetActive(false);
                rewardSignal.OnNext(true);
            }).AddTo(this);
        }

    }

    public IObservable<bool> OnAdsClickRewardObservable()
    {
        return rewardSignal.AsObservable();
    }

    void OnAds()
    {
        // Unlike the fallback click, showing an ad leaves the button visible.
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
                rewardSignal.OnNext(true);
            }
            else if (result == AdsResult.Error || result == AdsResult.Skip)
            {
                rewardSignal.OnNext(false);
            }
        }
    }

}
