/*
 * Base for ad providers: each one reports readiness per ad type, shows ads, and pushes lifecycle
 * states and results onto two public subjects that listeners read as pairs.
 */
using UnityEngine;
using UniRx;
using System;

public enum AdsResult { Rewarded, Skip, Error, newRound }

public enum AdsState { Started, Closed }
public abstract class AdsBase : MonoBehaviour
{
    public abstract bool IsReady(AdsType adsType);
    public Subject<AdsResult> resultSubject = new Subject<AdsResult>();
    public Subject<AdsState> stateSubject = new Subject<AdsState>();

    static Func<AdsState, AdsResult, Tuple<AdsState, AdsResult>> zip = Tuple.Create;

    protected abstract string GetSceneId(AdsType adsType);
    public virtual IObservable<Tuple<AdsState, AdsResult>> AdsStateResutOb(AdsType adsType)
    {
        // CombineLatest emits nothing until both subjects have emitted once. After that it pairs
        // each new value with the other subject's latest value, so an older result can arrive
        // alongside a newer state.
        return Observable.CombineLatest(stateSubject, resultSubject, zip);
    }
    public abstract void ShowAd(AdsType adsType);
    public abstract void ShowTestView(AdsType adsType);
    public abstract void PreloadAd();
    public abstract void ReportRemoveAds(string isoCurrency, float price);
}
