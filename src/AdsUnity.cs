/*
 * Provider that is always ready and rewards at once: ShowAd pushes Started, newRound, Closed and
 * Rewarded synchronously.
 */
using UnityEngine;
using UniRx;

public class AdsUnity : AdsBase
{
    public override bool IsReady(AdsType adsType)
    {
        return true;
    }

    protected override string GetSceneId(AdsType adsType)
    {
        return string.Empty;
    }
    public override void PreloadAd()
    {
    }

    public override void ReportRemoveAds(string isoCurrency, float price)
    {
    }

    public override void ShowAd(AdsType adsType)
    {
        // On a first show, listeners see (Started, newRound), then (Closed, newRound), then
        // (Closed, Rewarded).
        stateSubject.OnNext(AdsState.Started);

        resultSubject.OnNext(AdsResult.newRound);

        stateSubject.OnNext(AdsState.Closed);

        resultSubject.OnNext(AdsResult.Rewarded);
    }

    public override void ShowTestView(AdsType adsType)
    {
    }
}
