/*
 * Reports game progress to Unity Analytics and GameAnalytics, and exposes two settings that remote
 * configuration can override. A scene singleton subscribes to the game-state stream. On a loss it
 * sends game-over, level-fail and a fail progression event, carrying the player level and a count
 * for each weapon. Other scripts call OnEnterMap, OnLeaveMap and OnGameStart directly to report a
 * level start, a level completion and a new run. Level names are built from the chapter and the
 * boss-travel count, so the start, complete and fail events for one level share the same name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using GameAnalyticsSDK;
using UniRx;

public class AnalyticManager : MonoBehaviour {

    public LevelModel levelModel;
    public GameStatus gameStatus;
    public LocalPlayerValue localPlayer;

    /// <summary>
    /// Parameters for the game-over event. They are kept between losses and emptied only by
    /// OnGameStart, so weapon keys from an earlier run stay until then.
    /// </summary>
    Dictionary<string, object> para = new Dictionary<string, object>();
    Dictionary<string, object> adspara = new Dictionary<string, object>();

    public static AnalyticManager Instance;
    public bool defaultAdsEnable = false;
    /// <summary>
    /// Static so callers can read it without the instance. It starts from the inspector default in
    /// Start and is replaced whenever remote settings update.
    /// </summary>
    public static bool adsEnable {get; private set; }
    public string defaultUpdateUrl = "null";
    public static string updateUrl {get; private set;}

    void Awake()
    {
        Instance = this;
        GameAnalytics.Initialize();
    }

    // Use this for initialization
    void Start () {
        // AddTo ties the subscription to this component, so it ends when the object is destroyed.
        gameStatus.gameState.Subscribe(s => { OnGameStateChange(s); }).AddTo(this);

        adsEnable = defaultAdsEnable;
        updateUrl = defaultUpdateUrl;
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void OnDestroy()
    {
        // A freshly created delegate still removes the handler added in Start, because delegates
        // compare equal by target and method.
        RemoteSettings.Updated -= new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);
    }

    void HandleRemoteUpdate()
    {
        // Each key falls back to the inspector default when the remote settings lack it.
        adsEnable = RemoteSettings.GetBool("AdsEnable", defaultAdsEnable);
        updateUrl = RemoteSettings.GetString("UpdateUrl", defaultUpdateUrl);
    }

    private string SetPara() {
        para["Lv"] = localPlayer.prop.Value.cfgCtrl.playerLevel.Value;

        // Adds one key per weapon, "Wp_" plus the weapon's config id, holding that weapon's
        // current num value.
        var weaponList = MainPlayer.Instance.player.weaponManager.weaponList;
        foreach (var w in weaponList)
            para["Wp_" + w.cfg.id] = w.num.Value;

        // Uses the raw stored values, e.g. chapter 1 and travel count 2 give "1_2"; the cut scene
        // label shows each of these plus one.
        var levelName = string.Format(levelFmt, levelModel.chapterNum.Value, levelModel.travelBossCount.Value);
        return levelName;
    }

    /// <summary>
    /// Fills the ad event parameters with the ad type, the player's level, experience and gold, the
    /// item and weapon counts, and the chapter and travel position.
    /// </summary>
    private void SetAdsPara(AdsType type) {
        adspara["tp"] = type;
        adspara["Lv"] = localPlayer.prop.Value.cfgCtrl.playerLevel.Value;
        adspara["Ep"] = localPlayer.prop.Value.cfgCtrl.playerExp.Value;
        adspara["Gd"] = localPlayer.prop.Value.playerMoney.Value;
        adspara["It"] = MainPlayer.Instance.player.playerItem.itemCountDic.Count;
        adspara["Wp"] = MainPlayer.Instance.player.weaponManager.weaponList.Count;
        adspara["Ch"] = levelModel.chapterNum.Value;
        adspara["Tr"] = levelModel.travelBossCount.Value;
    }

    string levelFmt = "{0}_{1}";
    void OnGameStateChange(GameState s) {
        // Only a loss is reported here; completions are reported through OnLeaveMap.
        if (s == GameState.EndLose) {
            var levelName = SetPara();

            foreach (var i in para)
            {
                Debug.Log(i.Key + " " + i.Value);
            }
            AnalyticsEvent.GameOver(levelName, para);
            AnalyticsEvent.LevelFail(levelName, null);

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, levelName);
        }
    }

    public void OnEnterMap()
    {
        string levelName = string.Format(levelFmt, levelModel.chapterNum.Value, levelModel.travelBossCount.Value);
        Debug.Log("levelStart " + levelName);
        AnalyticsEvent.LevelStart(levelName, null);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, levelName);
    }

    public void OnLeaveMap()
    {
        string levelName = string.Format(levelFmt, levelModel.chapterNum.Value, levelModel.travelBossCount.Value);
        Debug.Log("levelComplete " + levelName);
        AnalyticsEvent.LevelComplete(levelName, null);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelName);
    }

    public void OnGameStart() {
        para.Clear();
        AnalyticsEvent.GameStart();
    }

    public void AdStart(AdsType type)
    {
    }

    public void AdSkip(AdsType type)
    {
    }

    public void AdFinish(AdsType type)
    {
    }

    public void AdOffer(AdsType type)
    {
    }
}
