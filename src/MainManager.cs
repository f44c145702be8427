/*
 * App-level manager that survives scene loads. Awake loads saved data, checks the login day,
 * initialises the data assets and both level models, then opens the Menu, after a 3.5 s
 * announcement for Chinese system languages. A scene change runs SwitchScene, then
 * SwitchSceneAsync after 0.3 s, then asset unloading, then UpdateScenePostload, while gameStatus
 * moves through PreLoading, Loading and PostLoading. Play runs door, cutscene scene, game scene:
 * EnterSceneDoor advances the active model, EnterCutScene loads a cutscene map or End, and
 * OnCutSceneEnd loads the game map. isSingleMode picks levelModel or MultilLevelModel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

public class MainManager : MonoBehaviour
{
    public static MainManager Instance;
    public DataStore dataStoreTemple;
    public DataStoreLogin loginStoreTemple;
    public PlayableDirector director;
    public List<PlayerControl> players = new List<PlayerControl>();
    public MapManager mapCoverPrefab;
    public LevelModel levelModel;
    public LevelModel MultilLevelModel;
    public GameStatus gameStatus;
    public FloatValue bossHp;
    public ItemDic itemDic;
    public ItemDic weaponDic;
    public ItemDic itemAndWeaponDic;
    public I18n i18nDic;
    public StartShowCfgValue showStream;
    public AudioSource BgmAudioSource;
    public BoolValue isSingleMode;
    public WeaponCfg defaultWeapon;
    public GameObject announceObj;
    public LoginPrizeCfg loginPrizeCfg;

    /// <summary>
    /// When non-empty, testDay replaces the current time string in the login-day check.
    /// </summary>
    public string testDay = string.Empty;

    protected void Awake()
    {
        // A live MainManager.Instance makes GameManager skip its own data init and standalone
        // startup.
        DontDestroyOnLoad(gameObject);
        Instance = this;
        // Saved data loads first because CheckLoginDay reads DataStoreLogin.Instance.
        LoadConfig();
        CheckLoginDay();
        gameStatus.Init();
        itemDic.Init();
        weaponDic.Init();
        i18nDic.Init();
        InitLevelModel();
        
        if(Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            announceObj.SetActive(true);
            Observable.Timer(TimeSpan.FromSeconds(3.5)).Subscribe(_ => SwitchMenu());
        }
        else
        {
            announceObj.SetActive(false);
            SwitchMenu();
        }

    }

    public void SwitchMenu()
    {
        SwitchScene("Menu", mapCoverPrefab);
        MainPlayer.Instance.gameObject.SetActive(true);
    }

    private void InitLevelModel()
    {
        levelModel.Init();
        // The subscription fires at once with the current level and again on every chapter change,
        // so each chapter starts its own bgm.
        levelModel.mapLevel.Subscribe(l => l.bgm.Play(BgmAudioSource));
        MultilLevelModel.Init();
        MultilLevelModel.mapLevel.Subscribe(l => l.bgm.Play(BgmAudioSource));
    }

    public void EnterSceneDoor(bool isRepeat)
    {
        if (isRepeat)
        {
            // Repeat doors load a new cutscene without advancing the travel count.
            this.EnterCutScene();
            return;
        }
        if (isSingleMode.prop.Value)
        {
            levelModel.ChangeTravelTime();
            // Saves only when the chapter now differs from the one stored in DataStore, as happens
            // after ChangeTravelTime advances it.
            if (levelModel.chapterNum.Value != DataStore.Instance.chapterNum)
            {
                DataStore.Instance.SaveDatas(this.levelModel, MainPlayer.Instance.player);
            }
        }
        else
        {
            this.MultilLevelModel.ChangeTravelTime();
        }
        

        this.EnterCutScene();
    }

    public void EnterCutScene()
    {
        this.EnterCutSceneOf(isSingleMode.prop.Value ? levelModel : MultilLevelModel);
    }

    private void EnterCutSceneOf(LevelModel model)
    {
        if (model.IsEnd())
        {
            MainPlayer.Instance.gameObject.SetActive(false);
            this.SwitchScene("End", null);
        }
        else
        {
            MapManager map = model.mapLevel.Value.cutSceneDoor.RandomMap();
            this.SwitchScene("Game", map);
        }
    }

    public void OnCutSceneEnd()
    {
        this.OnCutSceneEndOf(isSingleMode.prop.Value ? levelModel : MultilLevelModel);
    }

    private void OnCutSceneEndOf(LevelModel model)
    {
        if (model.IsEnd())
        {
            // At the end, the End scene is already loaded by EnterCutSceneOf, so only the chapter
            // is reset.
            model.chapterNum.Value = 0;
        }
        else
        {
            this.SwitchScene("Game", model.GetGameMap());
        }
    }

    protected void OnDestroy()
    {
        if (Instance != null)
        {
            Instance = null;
        }
    }

    public void InitStart()
    {
        bossHp.prop.Value = 0;
        levelModel.chapterNum.Value = 0;
        levelModel.travelBossCount.Value = 0;
        // The player is reset to level 0 and exp 0. The default weapon is added after
        // EnterCutScene, which is before the scene switch fires 0.3 s later.
        MainPlayer.Instance.Init(0,0);
        this.EnterCutScene();
        MainPlayer.Instance.player.weaponManager.AddWeapon(defaultWeapon, 1);
    }

    public void InitContinue()
    {
        bossHp.prop.Value = 0;
        levelModel.chapterNum.Value = DataStore.Instance.chapterNum;
        levelModel.travelBossCount.Value = DataStore.Instance.travelTime;
        MainPlayer.Instance.Init(DataStore.Instance.level, DataStore.Instance.exp);
        var arr = DataStore.Instance.itemIdNumArray;
        // Rebuilds the saved inventory item by item from DataStore.
        foreach(var o in arr)
        {
            AddOneItem(o);
        }
        this.EnterCutScene();
    }

    public void InitMultiStart()
    {
        bossHp.prop.Value = 0;
        MainPlayer.Instance.gameObject.SetActive(false);
    }

    void AddOneItem(ItemIdAndNum idNum)
    {
        var cfg = this.itemAndWeaponDic.GetCfg(idNum.id);
        // Weapons go to the weapon manager and plain items to the player's items; other types are
        // ignored.
        if(cfg.type == ItemType.Weapon)
        {
            var weaponCfg = cfg as WeaponCfg;
            MainPlayer.Instance.player.weaponManager.AddWeapon(weaponCfg, idNum.num);
        }
        else if(cfg.type == ItemType.Item)
        {   
            MainPlayer.Instance.player.playerItem.AddItem(cfg, idNum.num);
        }
    }

    public void SwitchScene(string sceneName, MapManager map)
    {
        // Requests made while a switch is pending or loading are dropped, so only the first of
        // several quick calls takes effect.
        if (gameStatus.gameState.Value == GameState.PreLoading || gameStatus.gameState.Value == GameState.Loading) { return; }
        gameStatus.gameState.Value = GameState.PreLoading;
        
        Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(_ => {
            SwitchSceneAsync(sceneName, map);
            this.SetPlayerMotion(map);
        });        
    }

    void SetPlayerMotion(MapManager map)
    {
        if (map != null)
        {
            foreach(var player in this.players)
            {
                // Every registered player switches to the next map's movement mode; a null map
                // leaves modes unchanged.
                player.ChangeTo(map.cfg.playerMoveType);
            }            
        }
    }

    public void SwitchSceneAsync(string nextSceneName, MapManager nextMap)
    {
        gameStatus.gameState.Value = GameState.Loading;
        // Last waits for the load operation to finish before unused assets are unloaded.
        SceneManager.LoadSceneAsync(nextSceneName)
            .ToObservable()
            .Last()
            .Subscribe(_ => SceneUnload(nextSceneName, nextMap));
    }

    void SceneUnload(string sceneName, MapManager nextMap)
    {
        Resources.UnloadUnusedAssets()
            .ToObservable()
            .Last()
            .Subscribe(_ => UpdateScenePostload(sceneName, nextMap));
    }

    void UpdateScenePostload(string sceneName, MapManager nextMap)
    {
        
        if (nextMap != null)
        {
            // The prefab is copied and placed so its born point lands on the player. Player at
            // (10,4,0) with bornPt local (2,1,0) puts the map at (8,3,0), for an unrotated,
            // unscaled map with bornPt as a direct child.
            MapManager map = Instantiate(nextMap);
            map.GenerateMap();        
            map.transform.position = MainPlayer.Instance.playerPos.prop.Value - nextMap.bornPt.localPosition;
            // Only scenes whose name starts with "Game" hand the map to GameManager.StartWith.
            if (sceneName.StartsWith("Game") && GameManager.Instance != null)
            {
                GameManager.Instance.StartWith(map);
            }
        }
        
        gameStatus.gameState.Value = GameState.PostLoading;
        UpdateSceneReady();
    }

    void UpdateSceneReady()
    {
        director.Stop();
        System.GC.Collect();
    }

    #region /////////////////////////////////////////
    void LoadConfig()
    {
        DataStore.LoadFromJSONorDefault(dataStoreTemple);
        DataStoreLogin.LoadFromJSONorDefault(loginStoreTemple);
    }

    /// <summary>
    /// A new login day (testDay where set) gives that day's gold and the frames of all prize days so
    /// far; days past the prize table keep its last day.
    /// </summary>
    void CheckLoginDay()
    {
        var login = DataStoreLogin.Instance;
        if (login.CheckDayPass(string.IsNullOrEmpty(testDay) ? DateTime.Now.ToString() : testDay))
        {
            // Days are 1-based: a third login day reads prizes[2].
            int day = Mathf.Min(login.loginDayCount, loginPrizeCfg.prizes.Length);
            login.SaveInitData(loginPrizeCfg.prizes[day - 1].gold, loginPrizeCfg.GetInitWeaponFrameNum(day));
        }
    }

    #endregion
}
