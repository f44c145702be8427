/*
 * Tests of the boot path from start-up through the menu into play: the day prize, the
 * language-dependent announcement, the scrolling menu cover and weapon frames, the cut scene
 * before the first map, continuing from a save and the standalone scene. Each test boots with
 * Start from the Play base, advances it with Run steps and reads singletons such as
 * DataStoreLogin, MainManager, GameManager and DataStore. Save writes a save file and boots again,
 * so the tests that use it read the file back as a fresh boot would.
 */
using System;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : Play
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Reads the first TextMeshPro text under the named object, or the first uGUI Text when there
    /// is none.
    /// </summary>
    static string Text(string name) => Find(name).GetComponentInChildren<TMP_Text>()?.text ?? Find(name).GetComponentInChildren<Text>().text;

    [Fact]
    public void BootGivesTheDayPrizeOnceAndOpensTheMenu()
    {
        Start();
        Run("wait 0.5");
        Assert.Equal("Menu", Scene);
        Assert.Equal(1, DataStoreLogin.Instance.loginDayCount);
        Assert.Equal(100, DataStoreLogin.Instance.initGold);
        // A second boot must leave the login day count at 1, so the prize is granted once.
        Start();
        Run("wait 0.5");
        Assert.Equal(1, DataStoreLogin.Instance.loginDayCount);
    }

    [Theory]
    [InlineData(SystemLanguage.English, "Menu")]
    [InlineData(SystemLanguage.ChineseSimplified, "Main")]
    [InlineData(SystemLanguage.ChineseTraditional, "Main")]
    public void ChineseLanguagesSeeTheAnnouncementFirst(SystemLanguage language, string sceneAfterOneSecond)
    {
        Application.systemLanguage = language;
        Start();
        Run("wait 1");
        // English reaches Menu within one second, while both Chinese variants stay on Main with
        // the announcement shown; by four seconds every language is on Menu.
        Assert.Equal(sceneAfterOneSecond, Scene);
        Assert.Equal(sceneAfterOneSecond == "Main", MainManager.Instance.announceObj.activeSelf);
        Run("wait 3");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void MenuCoverWrapsAndFramesShowTheirUnlockDay()
    {
        Start();
        Run("wait 0.5");
        var rows = UnityEngine.Object.FindObjectsOfType<CoverScrollObj>();
        var x = rows.Select(r => r.transform.position.x).ToArray();
        Run("wait 1");
        // Each row must have moved left by about one unit during the one-second wait.
        Assert.All(rows.Select((r, i) => x[i] - r.transform.position.x), d => Assert.InRange(d, 0.9f, 1.1f));
        Run("wait 20");
        // After 20 more seconds every row is still within -12.7 to 12 on x, so the rows wrap
        // instead of running off.
        Assert.All(rows, r => Assert.InRange(r.transform.position.x, -12.7f, 12f));
        Assert.Equal(new[] { true, true, true, true, true, false },
            Enumerable.Range(1, 6).Select(i => GameObject.Find("WeaponFrames").transform.Find("Frame" + i).gameObject.activeSelf));
        // Frames 1 to 5 are shown and Frame6 hidden; Frame2 has no label, while Frame3 and Frame5
        // read Day 2 and Day 6.
        Assert.Equal("", Text("Frame2"));
        Assert.Equal("Day 2", Text("Frame3"));
        Assert.Equal("Day 6", Text("Frame5"));
    }

    [Fact]
    public void NewGamePlaysTheCutSceneThenTheFirstMap()
    {
        Start();
        // A boss hp left over from earlier must be reset to 0 by the new game.
        Assets.bossHp.prop.Value = 5;
        Run("wait 0.5");
        // A second switch asked for while the first one loads is dropped.
        Assets.gameStatus.gameState.Where(s => s == GameState.Loading).First().Subscribe(_ => MainManager.Instance.SwitchMenu());
        Run("click New", "wait 1");
        Assert.Equal(0, Assets.bossHp.prop.Value);
        // Right after New the top map is the cut scene, its label reads 1 - 1 and the game UI is
        // hidden; 3.5 s later the first dungeon map is in play with the game UI, the gun equipped
        // and 100 hp.
        Assert.StartsWith("CutScene", GameManager.Instance.mapDispatch.mapStack.Peek().name);
        Assert.Equal("1 - 1", Text("LevelText"));
        Assert.False(GameManager.Instance.gameUI.gameObject.activeSelf);
        Assert.Contains(UnityEngine.Analytics.AnalyticsEvent.sent, e => e.levelName == "0_0");
        Run("wait 3.5");
        Assert.Equal(GameState.InLevel, State);
        Assert.StartsWith("Map-Dungeon", GameManager.Instance.mapDispatch.mapStack.Peek().name);
        Assert.True(GameManager.Instance.gameUI.gameObject.activeSelf);
        Assert.Equal(Assets.gun, Player.weaponManager.weapon.Value.cfg);
        Assert.Equal(100, Player.playerHP.Value);
    }

    /// <summary>
    /// Boots once so that DataStore exists, saves chapter 1, travel 1, level 2 and 40 exp with the
    /// given items, then boots again.
    /// </summary>
    static void Save(params ItemIdAndNum[] items)
    {
        Start();
        Run("wait 0.5");
        var save = DataStore.Instance;
        save.chapterNum = 1;
        save.travelTime = 1;
        save.level = 2;
        save.exp = 40;
        save.itemIdNumArray = items;
        save.SaveToJSON();
        Start();
        Run("wait 0.5");
    }

    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        Save(new ItemIdAndNum { id = Assets.key.id, num = 2 }, new ItemIdAndNum { id = Assets.trident.id, num = 3 });
        Run("click Continue", "wait 0.5");
        Assert.Equal(1, Assets.levelModel.chapterNum.Value);
        Assert.Equal(1, Assets.levelModel.travelBossCount.Value);
        Assert.Equal(2, Player.cfgCtrl.playerLevel.Value);
        Assert.Equal(40, Player.cfgCtrl.playerExp.Value);
        Assert.Equal(2, Player.playerItem.itemCountDic[Assets.key.id].num.Value);
        // Three tridents load as one weapon entry with count 3, and the weapon list holds only
        // that entry.
        Assert.Equal(3, Player.weaponManager.weaponList.Single().num.Value);
        // The label is chapter and travel count each shown one higher: chapter 1 and travel 1 give
        // 2 - 2, just as a new game's 0 and 0 give 1 - 1.
        Assert.Equal("2 - 2", Text("LevelText"));
    }

    [Fact]
    public void ContinueStopsAtAnUnknownSavedId()
    {
        Save(new ItemIdAndNum { id = Assets.key.id, num = 1 }, new ItemIdAndNum { id = 999, num = 1 });
        // Loading stops at the unknown id 999 with a NullReferenceException, after the key listed
        // before it has already been counted.
        Assert.Throws<NullReferenceException>(() => MainManager.Instance.InitContinue());
        Assert.Equal(1, Player.playerItem.itemCountDic[Assets.key.id].num.Value);
    }

    [Fact]
    public void StandaloneSceneStartsItsMapAndRestartRebuildsTheStack()
    {
        Start("Standalone");
        Run("wait 0.1");
        Assert.Equal(GameState.InLevel, State);
        var stack = GameManager.Instance.mapDispatch.mapStack;
        Assert.Same(UnityEngine.Object.FindObjectOfType<MapManager>(), stack.Peek());
        // The standalone scene uses the MapManager already placed in it as its top map and puts
        // the player at that map's born point.
        Assert.Equal(stack.Peek().bornPt.position, Player.transform.position);
        Assets.gameStatus.gameState.Value = GameState.Restart;
        Run("wait 0.1");
        Assert.Equal(GameState.InLevel, State);
        // Restart must rebuild the stack with a single map rather than push another one.
        Assert.Single(stack);
    }
}
