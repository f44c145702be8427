/*
 * Binds the in-level HUD to the player's reactive state and switches between play, pause, package
 * and loss screens by writing to the shared game state. Init must run with a player before the HP,
 * experience, money and weapon displays update, and it must run after Start has wired the buttons.
 * Every subscription made from Init is added both to the shared disposables and to this component.
 * Clearing disposables, on restart or destroy, stops them all at once. Pause, package and loss
 * screens each set gameStatus.gameState, which other systems observe.
 */
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    public GameStatus gameStatus;

    public FloatReactiveProperty playerHP;
    public FloatReactiveProperty playerMaxHP;
    public ReactiveProperty<Weapon> playerWeaponValue;
    public IntReactiveProperty playerMoney;

    PlayerConfigControl playerCfgCtrl;

    public LevelModel levelModel;

    public TextMeshProUGUI hpText;
    public TextMeshProUGUI moneyText;
    public Image hpBar;
    public TextMeshProUGUI LvText;

    public Image expBar;

    public EndNote endLose;

    public BulletCountUI bulletCountUI;
    public WeaponScroll weaponScroll;

    public GameObject pauseCanvas;
    public GameObject infoCanvas;
    public GameObject joysticKCanvas;
    public GameObject packageCanvas;

    public AbillityPanel abilityPanel;
    public Button abiltyBtn;

    public Button pauseBtn;

    public GuideUI guide;

    /// <summary>
    /// Subscriptions from Init, HP, level and the loss screen; cleared together by OnRestart and
    /// OnDestroy.
    /// </summary>
    CompositeDisposable disposables = new CompositeDisposable();

    private void Start()
    {        
        // ThrottleFirst drops further pause clicks for 0.2 seconds after one is handled.
        pauseBtn.OnClickAsObservable().ThrottleFirst(System.TimeSpan.FromSeconds(0.2f)).Subscribe(_ =>
        {
            OnPause();
        }).AddTo(this);
        
        abiltyBtn.OnClickAsObservable().Subscribe(_ =>
        {
            OnPackage();
        }).AddTo(this);
    }

    /// <summary>
    /// Runs on every enable, so the guide check repeats each time the HUD is shown.
    /// </summary>
    private void OnEnable() {
        ShowGuide();
    }

    PlayerControl _player;
    public void Init(PlayerControl player)
    {
        // A null player is only logged; the next line then fails on the null reference.
        if (player == null)
        {
            Debug.LogError("GameUI player null init");
        }

        _player = player;
        playerHP = player.playerHP;
        playerMaxHP = player.playerMaxHP;
        playerMoney = player.playerMoney;
        playerCfgCtrl = player.cfgCtrl;
        playerWeaponValue = player.weaponManager.weapon;

        InitHp();
        InitExpAndLv();
        playerMoney.Select(h => Mathf.CeilToInt(h)).Subscribe(h => { moneyText.text = h.ToString(); }).AddTo(disposables).AddTo(this);

        // First makes the loss screen open once per Init, even if EndLose is set again.
        gameStatus.gameState.Where(s => s == GameState.EndLose).First().Subscribe(s => { OnEndLose(); }).AddTo(disposables).AddTo(this);

        playerWeaponValue.Subscribe(w => OnWeaponChange(w)).AddTo(disposables).AddTo(this);
        OnWeaponChange(playerWeaponValue.Value);

        // Passes the same disposables, so a restart also ends the scroll's subscriptions.
        weaponScroll.Init(player, disposables);
    }

    private void InitHp()
    {
        // Health is clamped to 0..max before rounding, so overkill shows 0/max rather than a
        // negative value.
        playerHP.CombineLatest(playerMaxHP, (h, max) => string.Format("{0}/{1}", Mathf.RoundToInt(Mathf.Clamp(h, 0f, max)), Mathf.RoundToInt(max))).Subscribe(s => { hpText.text = s; }).AddTo(disposables).AddTo(this);
        // The max > 0 filter prevents division by zero; e.g. hp 45 and max 60 give 0.75, and hp -5
        // gives 0.
        playerHP.CombineLatest(playerMaxHP.Where(x => x > 0), (h, max) => Mathf.Clamp(h, 0f, max) / max).Subscribe(x => { OnHPChange(x); }).AddTo(disposables).AddTo(this);

    }

    private void OnHPChange(float x)
    {
        hpBar.DOFillAmount(x, 0.1f);
    }

    private void InitExpAndLv()
    {
        // A player already at max level gets the Max display and no level or experience
        // subscriptions.
        if (playerCfgCtrl.fullLevel.Value)
        {
            OnLvMax();
        }
        else
        {
            // TakeWhile ends the level and experience streams on their first emission after
            // fullLevel turns true; the fullLevel subscription below switches the display to Max.
            playerCfgCtrl.playerLevel.TakeWhile(l => !playerCfgCtrl.fullLevel.Value).Subscribe(l => { LvText.text = string.Format("LV{0}", l); }).AddTo(disposables).AddTo(this);
            playerCfgCtrl.playerExp.CombineLatest(playerCfgCtrl.prop, (exp, c) => ExpPercent(exp, c.exp, playerCfgCtrl)).TakeWhile(l => !playerCfgCtrl.fullLevel.Value).Subscribe(x => OnExpChange(x)).AddTo(disposables).AddTo(this);

            playerCfgCtrl.fullLevel.Where(b => b).Subscribe(b => OnLvMax()).AddTo(disposables).AddTo(this);
        }
    }

    /// <summary>
    /// Gives the share of the current level already earned, measured from the previous level's
    /// threshold; e.g. l 100, exp 150, c 200 give 0.5. The division is in float because l is float.
    /// </summary>
    private float ExpPercent(int exp, int c, PlayerConfigControl playerCfgCtrl)
    {
        float l = playerCfgCtrl.LastLevelExp();
        // Below the previous threshold, or with a next threshold not above it, the bar shows empty
        // instead of a negative or undefined value.
        if (exp >= l && c > l)
        {
            return (exp - l) / (c - l);
        }
        else
        {
            return 0f;
        }
    }

    private void OnExpChange(float x)
    {
        expBar.DOFillAmount(x, 0.1f);
    }

    void OnLvMax()
    {
        LvText.text = "Max";
        OnExpChange(1);
    }

    private void OnDestroy()
    {
        disposables.Clear();
    }


    void OnWeaponChange(Weapon w)
    {
        if (w == null)
        {
            bulletCountUI.gameObject.SetActive(false);
        }
        else
        {
            bulletCountUI.gameObject.SetActive(true);
            bulletCountUI.Init(w);    
        }
    }

    void OnEndLose()
    {
        endLose.gameObject.SetActive(true);
        // The restart subscription joins disposables, so OnRestart's Clear also ends it.
        endLose.OnRestartClick().Subscribe(_ => OnRestart()).AddTo(disposables);
    }

    void Relive()
    {
        // Re-initialises the player at the current level and experience, then hides the loss
        // screen and resumes play.
        _player.Init(_player.cfgCtrl.playerLevel.Value, _player.cfgCtrl.playerExp.Value);
        endLose.gameObject.SetActive(false);
        gameStatus.gameState.Value = GameState.InLevel;
    }

    void OnRestart()
    {
        // The state check makes repeated restart clicks do nothing after the first.
        if (gameStatus.gameState.Value != GameState.Restart)
        {
            disposables.Clear();
            endLose.gameObject.SetActive(false);
            gameStatus.gameState.Value = GameState.Restart;
        }
    }

    /// <summary>
    /// Pauses the level and swaps the info and joystick canvases for the pause canvas; OnBack
    /// reverses each step.
    /// </summary>
    public void OnPause()
    {
        gameStatus.gameState.Value = GameState.InLevelPause;
        pauseCanvas.SetActive(true);
        infoCanvas.SetActive(false);
        joysticKCanvas.SetActive(false);
    }

    public void OnBack() {
        gameStatus.gameState.Value = GameState.InLevel;
        pauseCanvas.SetActive(false);
        infoCanvas.SetActive(true);
        joysticKCanvas.SetActive(true);
    }

    public void OnSave() {
        DataStore.Instance.SaveDatas(levelModel, MainPlayer.Instance.player);
    }

    /// <summary>
    /// Same pause as OnPause, but opens the package canvas and refreshes the ability panel;
    /// OnPackageBack undoes it.
    /// </summary>
    public void OnPackage() {
        gameStatus.gameState.Value = GameState.InLevelPause;
        packageCanvas.SetActive(true);
        infoCanvas.SetActive(false);
        joysticKCanvas.SetActive(false);
        abilityPanel.Show();
    }

    public void OnPackageBack() {
        gameStatus.gameState.Value = GameState.InLevel;
        packageCanvas.SetActive(false);
        infoCanvas.SetActive(true);
        joysticKCanvas.SetActive(true);
    }
    
    public void ShowGuide() {
        // A missing Guide key reads as 0, so the guide is shown until something stores a non-zero
        // value.
        int v = PlayerPrefs.GetInt("Guide", 0);
        if (v == 0) {
            guide.gameObject.SetActive(true);
        }
    }
}
