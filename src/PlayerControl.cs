/*
 * Runs the player's stats from its level config. Init wires HP, max HP, speed and money to
 * PlayerConfigControl, starts healing and arms a one-shot death handler. ChangeTo must run before
 * any hit or death, since both use currentMotion. Death sets the lose state and clears the
 * subscriptions in disposables.
 */
using CodeStage.AntiCheat.Storage;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class PlayerControl : MonoBehaviour, IHitable
{
    public GameStatus gameStatus;
    public PlayerConfigControl cfgCtrl;
    public ReactiveProperty<PlayerConfig> playerConfigValue = new ReactiveProperty<PlayerConfig>();
    public FloatReactiveProperty playerHP = new FloatReactiveProperty();
    public FloatReactiveProperty playerMaxHP = new FloatReactiveProperty();
    public IntReactiveProperty playerMoney = new IntReactiveProperty();
    public float m_MoveSpeed;
    public PlayerMotion onFootMotion;
    public PlayerMotion onMobileMotion;
    PlayerMotion currentMotion;
    public HurtText hurtPlayerTextPrefab;
    public ActorPooler<HurtText> hurtPlayerTextPooler;
    public CameraShakeValue beHitCameraShake;
    public PositionGroupValue playerGrp;
    public CompositeDisposable disposables = new CompositeDisposable();
    public ReactiveProperty<Vector2> _MoveAxis = new ReactiveProperty<Vector2>();
    public Subject<Unit> _SkillSignal = new Subject<Unit>();
    public PlayerItem playerItem;
    public WeaponManager weaponManager;
    public PlayerEffectToggle ebuttonToggle;
    public ReactiveCollection<int> itemAndWeaponIds = new ReactiveCollection<int>();
    public bool test;
    public bool isLocalPlayer = true;
    void Awake()
    {
        playerGrp.Add(gameObject);
    }
    void Start()
    {
        // Pools hurt texts under this transform and starts preloading five, so early hits need not
        // create them.
        hurtPlayerTextPooler = new ActorPooler<HurtText>(hurtPlayerTextPrefab, transform);
        hurtPlayerTextPooler.PreloadAsync(5, 1).Subscribe().AddTo(this);
    }
    public void Init(int lv, int exp)
    {
        cfgCtrl.Init(lv, exp);
        // Shares the controller's property, so level changes reach this component's config.
        playerConfigValue = cfgCtrl.prop;
        playerHP.Value = playerConfigValue.Value.hp;
        // First() runs OnDead once, when HP first reaches zero or below; the empty error handler
        // absorbs First's error if the stream completes without a match.
        playerHP.Select(h => h <= 0).Where(b => b)
            .First()
            .Subscribe(_ => OnDead(), ex => { })
            .AddTo(disposables);
        playerMaxHP.Value = playerConfigValue.Value.hp;
        m_MoveSpeed = playerConfigValue.Value.moveSpeed;
        // Starting money is the level's money plus the login gold, if there is login data.
        playerMoney.Value = playerConfigValue.Value.money + (DataStoreLogin.Instance != null ? DataStoreLogin.Instance.initGold : 0);
        // The property replays its current value, so OnUpgrade runs immediately here and again on
        // every level change.
        playerConfigValue.Subscribe(c => 
        {
            OnUpgrade(c);
        })
        .AddTo(disposables);
        // Heals once per second, but only while the state is InLevel.
        Observable.Interval(TimeSpan.FromSeconds(1f))
        .Where(_ => gameStatus.gameState.Value == GameState.InLevel)
        .Subscribe(_ => {
            IncreaseHpPerSecond();
        })
        .AddTo(disposables);
        playerItem.Init(this);
        ebuttonToggle.enabled = isLocalPlayer;
    }

    /// <summary>
    /// Max HP is set before playerItem.IncreaseMaxHp runs and HP is refilled after it, so the
    /// refill uses whatever maximum that call leaves.
    /// </summary>
    void OnUpgrade(PlayerConfig c)
    {
        playerMaxHP.Value = c.hp;
        playerItem.IncreaseMaxHp();
        playerHP.Value = playerMaxHP.Value;
        m_MoveSpeed = c.moveSpeed;
        playerItem.IncreaseSpeedEffect();
    }

    public void ChangeTo(PlayerMoveType moveType)
    {
        if (moveType == PlayerMoveType.onMobile)
        {
            ChangeToOnMobile();
        }
        else
        {
            ChangeToOnFoot();
        }
    }
    void ChangeToOnFoot()
    {     
        onMobileMotion.gameObject.SetActive(false);
        onFootMotion.gameObject.SetActive(true);
        currentMotion = onFootMotion;
        currentMotion.Init(this);

        var wm = GetComponent<WeaponManager>();
        // Passing false keeps the gun's local offset relative to the new mount.
        wm.guntrans.SetParent(currentMotion.guntrans, false);
    }

    void ChangeToOnMobile()
    {
        onFootMotion.gameObject.SetActive(false);
        onMobileMotion.gameObject.SetActive(true);
        currentMotion = onMobileMotion;
        currentMotion.Init(this);
        var wm = GetComponent<WeaponManager>();
        wm.guntrans.SetParent(currentMotion.guntrans, false);
    }

    /// <summary>
    /// Only a death during InLevel switches the state to EndLose; clearing disposables stops
    /// healing and upgrades.
    /// </summary>
    void OnDead()
    {
        if (gameStatus.gameState.Value == GameState.InLevel)
        {
            gameStatus.gameState.Value = GameState.EndLose;
        }
        Debug.Log("PlayerDie");
        currentMotion.OnDead();
        disposables.Clear();
        playerItem.Reset();
        weaponManager.Reset();
    }
    /// <summary>
    /// Adds curePerSecond plus the item cure rate, capped at max: for example, HP 90, max 100, cure
    /// 2 and rate 3 give 95. The cure effect shows only when rate is positive and HP is below max.
    /// </summary>
    void IncreaseHpPerSecond()
    {
        var max = playerMaxHP.Value;
        var rate = playerItem.AddRatio(typeof(IncreaseCureCfg));

        if(rate > 0 && max > playerHP.Value)
        {
            playerItem.IncreaseCureEffect(Mathf.RoundToInt(rate), transform.position);
        }
        playerHP.Value = Mathf.Clamp(playerHP.Value + playerConfigValue.Value.curePerSecond + rate, -2000, max);
    }
    /// <summary>
    /// Hits count only during InLevel; the item's protection reduces the damage first, and the
    /// rounded value appears one unit above the player.
    /// </summary>
    public void OnHit(float attack)
    {
        if (gameStatus.gameState.Value == GameState.InLevel)
        {
            var dmg = playerItem.ProtectEffect(attack);
            playerHP.Value -= dmg;
            ShowHurtPlayerText(Mathf.RoundToInt(dmg), transform.position + Vector3.up);
            beHitCameraShake.Shake(Vector3.one);
            currentMotion.OnHit();
        }
    }
    
    void ShowHurtPlayerText(int num, Vector3 position)
    {
        HurtText hurtTxt = hurtPlayerTextPooler.Rent();
        // Each text returns itself to the pool when its flow emits.
        hurtTxt.FlowText(num, position).Subscribe(_ => {
            hurtPlayerTextPooler.Return(hurtTxt);
        }).AddTo(this);
    }
}
