/*
 * A box opened by watching an AdBox rewarded ad rather than by the base Box rules alone. CanOpen
 * needs a ready ad, DoOpen only shows it, and the box counts as opened only when a closed,
 * rewarded result arrives. Half a second after that result, the reward asset gets ItemPlacePt's
 * position, the opened sound plays and opened becomes true. Any other closed result goes to the
 * asset's OnNoReward.
 */
using System;
using TelneTo.ColorArmy;
using TelneTo.ColorArmy.Cannon;
using UnityEngine;
using UnityEngine.Tilemaps;
using UniRx;
using Random = UnityEngine.Random;

public class AdsBox : Box
{
    public AdsType adsType = AdsType.AdBox;
    public IAdsReward rewardInterface;

    public string nameKey;
    public string desKey;
    public ItemDesValue itemDes;


    protected override void Start()
    {
        base.Start();

        if (AdsManager.Instance != null)
        {
            // Results are listened to for the adsType field, while CanOpen, DoOpen and PriceText
            // always ask about AdsType.AdBox.
            AdsManager.Instance.AdsStateResutOb(adsType)
            .Subscribe(t => OnAdsStateChange(t.Item1, t.Item2))
            .AddTo(this);
        }

        playerInTrigger.Subscribe(b => OnPlayerInTrigger(b)).AddTo(this);
    }

    private void OnPlayerInTrigger(bool b)
    {
        if (b && itemDes != null)
        {
            itemDes.OnClick(new ItemDes(nameKey, desKey));
        }
    }

    public override void Init()
    {
        opened.Value = false;

        // Lower boxes draw in front: for y = 2.3, 2.3 × 16 = 36.8 rounds to 37, giving sorting
        // order -37.
        GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 16f) * -1;
    }

    protected override bool CanOpen()
    {
        if(AdsManager.Instance != null)
        {
            // Needs both a ready ad and the base Box conditions; with no AdsManager the box can
            // never open.
            return AdsManager.Instance.IsReady(AdsType.AdBox) && base.CanOpen();
        }

        return false;
    }

    protected override void DoOpen()
    {
        if (AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            AdsManager.Instance.ShowAd(AdsType.AdBox);
        }
    }

    protected override string PriceText()
    {
        if (AdsManager.Instance != null && AdsManager.Instance.IsReady(AdsType.AdBox))
        {
            return I18n.__("Watch Ads Get Item");
        }

        // With no ready ad the price label is empty.
        return string.Empty;
    }

    void OnAdsStateChange(AdsState state, AdsResult result)
    {
        if (state == AdsState.Closed)
        {
            if (AnalyticManager.Instance != null)
            {
                AnalyticManager.Instance.AdFinish(AdsType.AdBox);
            }
            if (result == AdsResult.Rewarded)
            {
                Observable.Timer(System.TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
                {
                    OnAdsRewarded();
                });
            }
            else
            {
                OnNoReward();
            }
        }
    }

    void OnAdsRewarded()
    {
        if (rewardInterface != null)
        {
            rewardInterface.OnAdsReward(ItemPlacePt.position);
        }

        if (audioSource != null)
        {
            audioSource.PlayOneShot(boxAudioCfg.openedAudioClip);
        }

        opened.Value = true;
    }

    void OnNoReward()
    {
        if (rewardInterface != null)
        {
            rewardInterface.OnNoReward();
        }

    }
}
