/*
 * Tests of ad handling and analytics. Scene start-up helpers and scripted Run steps from the Play
 * base drive the game, and the asserts read the earned reward counter, the ads manager's per-type
 * result streams, the recorded analytics events and the remote settings. In one theory FakeAds
 * replaces the real providers so that ShowAd calls can be counted per provider.
 */
using System.Linq;
using GameAnalyticsSDK;
using UniRx;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class AdsTests : Play
{
    /// <summary>
    /// An ad provider that reports ready for exactly one ad type and counts ShowAd calls; every
    /// other override does nothing or returns an empty scene id.
    /// </summary>
    class FakeAds : AdsBase
    {
        public AdsType ready;
        public int shown;
        public override bool IsReady(AdsType t) => t == ready;
        protected override string GetSceneId(AdsType t) => "";
        public override void ShowAd(AdsType t) => shown++;
        public override void ShowTestView(AdsType t) { }
        public override void PreloadAd() { }
        public override void ReportRemoveAds(string c, float p) { }
    }

    [Fact]
    public void AdButtonsRewardThroughTheManager()
    {
        Start();
        Run("wait 0.5", "click AdDiamond");
        // With the manager present the click must still end in 30 earned and the button removed,
        // the same outcome the no-manager test expects.
        Assert.Equal(30, Assets.earned.prop.Value);
        Assert.Null(Find("AdDiamond"));
    }

    [Fact]
    public void ReviveAndTestButtonsShowAds()
    {
        NewGame();
        var ends = 0;
        // Counts only Rewarded results on the end-ad stream, so the ShowEndAd click must produce
        // exactly one.
        AdsManager.Instance.AdsStateResutOb(AdsType.end).Subscribe(t => ends += t.Item2 == AdsResult.Rewarded ? 1 : 0);
        Run("click ShowEndAd");
        Assert.Equal(1, ends);
        // A hit of 1000 ends the game, as the HUD defeat test checks, and the AdRevive click must
        // then report a single true reward through AdsButtonObservable.
        Player.OnHit(1000);
        Run("wait 0.1");
        var revived = new System.Collections.Generic.List<bool>();
        Object.FindObjectOfType<AdsButtonObservable>().OnAdsClickRewardObservable().Subscribe(revived.Add);
        Run("click AdRevive");
        Assert.Equal(new[] { true }, revived);
    }

    [Fact]
    public void AdButtonWithoutManagerRewardsAtOnce()
    {
        Start("Menu");
        Run("wait 0.1", "click AdDiamond");
        // Starting directly at Menu leaves no AdsManager, so the button has to grant the reward by
        // itself.
        Assert.Null(AdsManager.Instance);
        Assert.Equal(30, Assets.earned.prop.Value);
        Assert.Null(Find("AdDiamond"));
    }

    [Theory]
    [InlineData(AdsType.AdBox, 1)]
    [InlineData(AdsType.replayLevel, 0)]
    [InlineData(AdsType.end, 0)]
    public void ManagerShowsTheFirstReadyProvider(AdsType type, int used)
    {
        Start();
        var ads = new[] { new GameObject("A").AddComponent<FakeAds>(), new GameObject("B").AddComponent<FakeAds>() };
        ads[1].ready = AdsType.AdBox;
        // For AdBox, A is made ready for end instead, so only B (index 1) can show it; for
        // replayLevel and end A is ready and comes first, so index 0 shows. The sum check proves
        // no second provider shows as well.
        ads[0].ready = type == AdsType.AdBox ? AdsType.end : type;
        AdsManager.Instance.ads = ads;
        Assert.True(AdsManager.Instance.IsReady(type));
        AdsManager.Instance.ShowAd(type);
        Assert.Equal(1, ads[used].shown);
        Assert.Equal(1, ads.Sum(a => a.shown));
    }

    [Fact]
    public void ResultsReachOnlyTheShownType()
    {
        Start();
        var got = 0;
        AdsManager.Instance.AdsStateResutOb(AdsType.AdBox).Subscribe(_ => got++);
        Run("wait 0.5");
        // The AdBox stream must stay silent while a replayLevel ad is shown and fire once an AdBox
        // ad is.
        AdsManager.Instance.ShowAd(AdsType.replayLevel);
        Assert.Equal(0, got);
        AdsManager.Instance.ShowAd(AdsType.AdBox);
        Assert.True(got > 0);
    }

    [Fact]
    public void AnalyticsFollowTheGame()
    {
        NewGame();
        // Each recorded event prints as its name and a level id, such as level_start 0_0.
        var names = AnalyticsEvent.sent.Select(e => e.ToString()).ToList();
        Assert.Contains("game_start", names);
        Assert.Contains("level_start 0_0", names);
        // Taking the exit door completes 0_0 and starts 0_1; a later death there sends game_over,
        // level_fail and the GameAnalytics Fail entry for 0_1.
        Run("goto Exit", "wait 0.1", "e", "wait 5.5");
        Assert.Contains(AnalyticsEvent.sent, e => e.ToString() == "level_complete 0_0");
        Assert.Contains(AnalyticsEvent.sent, e => e.ToString() == "level_start 0_1");
        Run("wait 4");
        Player.OnHit(1000);
        Assert.Contains(AnalyticsEvent.sent, e => e.ToString() == "game_over 0_1" && (int)e.data["Wp_1"] == 1);
        Assert.Contains(AnalyticsEvent.sent, e => e.ToString() == "level_fail 0_1");
        Assert.Contains("Fail:0_1", GameAnalytics.sent);
        RemoteSettings.SetBool("AdsEnable", true);
        RemoteSettings.SetString("UpdateUrl", "u");
        // After ForceUpdate the new remote values must show in AnalyticManager's static fields.
        RemoteSettings.ForceUpdate();
        Assert.True(AnalyticManager.adsEnable);
        Assert.Equal("u", AnalyticManager.updateUrl);
    }
}
