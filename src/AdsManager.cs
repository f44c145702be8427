/*
 * Singleton facade over several ad providers: IsReady is true if any provider is ready. ShowAd,
 * ShowTestView and result streams go to the first ready provider, or to ads[0] when none is ready.
 * ShowAd records the requested type, so each result stream passes pairs only while its own type is
 * current. PreloadAd and ReportRemoveAds reach every provider.
 */
using System;
using UnityEngine;
using UniRx;

public enum AdsType { AdBox, replayLevel, end}

public class AdsManager : AdsBase
{
    public static AdsManager Instance;

    AdsType currentAdsType;

    public AdsBase[] ads;

    void Awake()
    {
        Instance = this;
    }

    AdsBase GetAds(AdsType type)
    {
        for (int i = 0; i < ads.Length; i++)
        {
            if (ads[i].IsReady(type))
            {
                return ads[i];
            }
        }

        // Falls back to ads[0] even when it is not ready, so ads must hold at least one entry.
        return ads[0];
    }
    public override bool IsReady(AdsType adsType)
    {
        for (int i = 0; i < ads.Length; i++)
        {
            if (ads[i].IsReady(adsType))
            {
                return true;
            }
        }

        return false;
    }
    bool IsCurrent(AdsType adsType)
    {
        return currentAdsType == adsType;
    }
    protected override string GetSceneId(AdsType adsType)
    {
        return string.Empty;
    }

    public override void ShowAd(AdsType adsType)
    {
        AnalyticManager.Instance.AdStart(adsType);

        // Set before showing, so results a provider emits synchronously already pass the IsCurrent
        // filter.
        currentAdsType = adsType;
        GetAds(adsType).ShowAd(adsType);
    }
    public override void ShowTestView(AdsType adsType)
    {
        GetAds(adsType).ShowTestView(adsType);
    }
    public override void PreloadAd()
    {
        for (int i = 0; i < ads.Length; i++)
        {
            ads[i].PreloadAd();
        }
    }
    public override void ReportRemoveAds(string isoCurrency, float price)
    {
        for (int i = 0; i < ads.Length; i++)
        {
            ads[i].ReportRemoveAds(isoCurrency, price);
        }
    }
    public override IObservable<Tuple<AdsState, AdsResult>> AdsStateResutOb(AdsType adsType)
    {
        AnalyticManager.Instance.AdOffer(adsType);
        // The provider is chosen here at subscription time, while ShowAd chooses again when
        // showing; IsCurrent is checked for each emitted pair.
        return GetAds(adsType).AdsStateResutOb(adsType).Where(_ => IsCurrent(adsType));
    }
}
