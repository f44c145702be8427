/*
 * Tests of the in-game HUD and panels: the hp, money, level and weapon displays, the Max label at
 * the top level, the pause and package panels, the defeat screen's restart, item descriptions, the
 * settings toggles and several small views bound to signals. On looks for an active-in-hierarchy
 * object by name anywhere in the scene, so panels are checked through their root objects.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : Play
{
    static GameUI Ui => Object.FindObjectOfType<GameUI>();

    static bool On(string name) => System.Linq.Enumerable.Any(Object.FindObjectsOfType<Transform>(), t => t.name == name && t.gameObject.activeInHierarchy);

    [Fact]
    public void HudFollowsThePlayer()
    {
        NewGame();
        var ui = Ui;
        Assert.Equal("100/100", ui.hpText.text);
        Assert.Equal("120", ui.moneyText.text);
        Assert.Equal("LV0", ui.LvText.text);
        Assert.Equal(Assets.gun, Find("WeaponSlot1").GetComponent<WeaponOnUI>().cfg);
        Assert.Equal(Assets.gun, Find("Equipped").GetComponent<ItemOnUI>().cfg);
        Assert.True(On("Guide"));
        // A hit of 30 leaves 70 of 100 hp, so the bar shows 0.7, and exp 5 fills the exp bar
        // halfway.
        Player.OnHit(30);
        Player.cfgCtrl.playerExp.Value = 5;
        Run("wait 0.2");
        Assert.Equal("70/100", ui.hpText.text);
        Assert.Equal(0.7f, ui.hpBar.fillAmount, 2);
        Assert.Equal(0.5f, ui.expBar.fillAmount, 2);

        Player.weaponManager.AddWeapon(Assets.trident, 1);
        Run("click WeaponSlot2");
        // Adding a second gun after switching to the trident slot must leave the equipped display
        // on the trident at Lv 1.
        Player.weaponManager.AddWeapon(Assets.gun, 2);
        var equipped = Find("Equipped").GetComponent<ItemOnUI>();
        Assert.Equal(((ItemCfg)Assets.trident, "Lv 1"), (equipped.cfg, equipped.countTxt.text));
    }

    [Fact]
    public void LevelTextShowsMaxAtTheTopLevel()
    {
        NewGame();
        // Setting exp to each of these values in turn reaches the top level, where the bar is
        // full, the label reads Max and max hp is 200.
        foreach (var exp in new[] { 10, 30, 60, 100, 150 }) Player.cfgCtrl.playerExp.Value = exp;
        Run("wait 0.2");
        Assert.Equal(1f, Ui.expBar.fillAmount, 2);
        Assert.Equal("Max", Ui.LvText.text);
        Assert.Equal(200f, Player.playerMaxHP.Value);
    }

    [Fact]
    public void PauseAndPackagePanels()
    {
        NewGame();
        Run("click Pause");
        Assert.Equal(GameState.InLevelPause, State);
        // Pause stops time, switches the mixer to the pause snapshot and hides the info and
        // joystick views, and Back undoes each of these.
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(Assets.pauseSnapshot, Assets.mixer.currentSnapshot);
        Assert.True(On("PauseCanvas") && !On("Info") && !On("Joysticks"));
        Run("click Back");
        Assert.Equal(GameState.InLevel, State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(Assets.normalSnapshot, Assets.mixer.currentSnapshot);
        Assert.True(On("Info") && !On("PauseCanvas"));
        Player.playerItem.AddItem(Assets.key, 2);
        Run("click Package");
        Assert.Equal(GameState.InLevelPause, State);
        var slot = Find("ItemSlot1").GetComponent<ItemOnUI>();
        Assert.Equal(Assets.key, slot.cfg);
        Assert.Equal("Lv 2", slot.countTxt.text);
        Run("click PackageBack");
        Assert.True(On("Info") && !On("PackageCanvas"));
        Assert.Equal(GameState.InLevel, State);
    }

    [Fact]
    public void DefeatScreenRestartsTheGame()
    {
        NewGame();
        Player.playerItem.AddItem(Assets.key, 1);
        Player.OnHit(1000);
        Run("wait 0.1");
        Assert.Equal(GameState.EndLose, State);
        Assert.True(On("EndLose"));
        var first = GameManager.Instance;
        Run("click Restart", "wait 1");
        Assert.False(On("EndLose"));
        // Restart empties the item dictionary, dropping the key added before the defeat.
        Assert.Empty(Player.playerItem.itemCountDic);
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Run("click New", "wait 4.5");
        Assert.Equal(GameState.InLevel, State);
        Assert.Equal(100, Player.playerHP.Value);
        first.disposables.Add(new UniRx.CompositeDisposable()); // the first game's manager is gone
        Player.OnHit(1000);
        Run("wait 0.1", "click Restart", "wait 1");
        // After the second Restart the old manager's collection must still hold the added entry,
        // so restarting does not clear the first game's disposables.
        Assert.NotEmpty(first.disposables);
    }

    [Fact]
    public void DescriptionsShowOnClicksAndNearBoxes()
    {
        NewGame();
        Run("click WeaponSlot1");
        Assert.True(On("Note"));
        Assert.Equal("Gun", Find("Name").GetComponent<Text>().text);
        Assert.Equal("Shoots straight", Find("Desc").GetComponent<Text>().text);
        // The note closes by 2.1 s after the click, and the clicked weapon stays selected.
        Run("wait 2.1");
        Assert.False(On("Note"));
        Assert.Equal(Assets.gun.id, Assets.selectWeapon.prop.Value);
        Player.playerItem.AddItem(Assets.key, 1);
        Run("click Package", "click ItemSlot1");
        Assert.Equal("Key", Find("Name").GetComponent<Text>().text);
        Run("click PackageBack");
        Run("goto PriceBox", "wait 0.1");
        // Standing at the price box raises eNote and shows the player's E button effect; going
        // back to Start clears eNote.
        Assert.True(Assets.eNote.prop.Value);
        Assert.True(Player.ebuttonToggle.effect.activeSelf);
        Run("goto Start", "wait 0.1");
        Assert.False(Assets.eNote.prop.Value);
    }

    [Fact]
    public void SettingsSetTheMixerAndInputs()
    {
        Start();
        Run("wait 0.5");
        Assert.True(Find("Music").GetComponent<Toggle>().isOn);
        Run("toggle Music off", "toggle Sfx off", "toggle FixJoystick on", "toggle AutoFocus off");
        Assets.mixer.GetFloat("musicVol", out var music);
        Assets.mixer.GetFloat("sfxVol", out var sfx);
        // Music and Sfx off set both mixer volumes to -80 and Music on sets it back to 0;
        // AutoFocus off makes handFocus true, so that toggle and the value run opposite.
        Assert.Equal((-80f, -80f), (music, sfx));
        Assert.True(Assets.fixJoystick.prop.Value);
        Assert.True(Assets.handFocus.prop.Value);
        Run("toggle Music on");
        Assets.mixer.GetFloat("musicVol", out music);
        Assert.Equal(0f, music);
    }

    [Fact]
    public void SmallViewsFollowTheirSignals()
    {
        NewGame();
        Assert.True(On("BossDead") && On("Calm"));
        Assets.bossHp.prop.Value = 5;
        Player.OnHit(1);
        // A boss with hp left and a hit on the player hide both BossDead and Calm.
        Assert.False(On("BossDead") || On("Calm"));
        Assets.eNote.prop.Value = true;
        Assets.fireSwitch.prop.Value = 1;
        var bar = Find("HpProgress").GetComponent<ProgressBar>();
        var fill = new UniRx.FloatReactiveProperty(0.3f);
        bar.Init(fill);
        Run("move 0 1", "wait 0.3");
        // After a move and 0.3 s Calm shows again, eNote scales EOn to full size and EOff to zero,
        // fire switch 1 shows the hold stick instead of the aim stick, and move 0 1 turns the
        // direction to 90 degrees.
        Assert.True(On("Calm"));
        Assert.Equal(Vector3.one, Find("EOn").transform.localScale);
        Assert.Equal(Vector3.zero, Find("EOff").transform.localScale);
        Assert.True(On("EShown") && On("HoldStick") && !On("AimStick"));
        Assert.Equal(90f, Find("Direction").transform.localRotation.eulerAngles.z, 1);
        Assert.Equal(Player.transform.position, Find("PlayerMarker").transform.position);
        Assert.Equal(0.3f, bar.foregroundImage.fillAmount, 2);
        // Later values of the bound property, -1 and then 0.9, must leave the bar at 0.3 after 0.2
        // s.
        fill.Value = -1;
        fill.Value = 0.9f;
        Run("wait 0.2");
        Assert.Equal(0.3f, bar.foregroundImage.fillAmount, 2);
    }
}
