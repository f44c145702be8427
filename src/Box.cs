/*
 * Interactive box the player opens by standing in its 2D trigger and pressing EButton, paying from
 * the local player's money. A press runs OpenBox, which checks CanOpen, then places the rolled
 * item (or the empty effect), sets opened, and deducts the price. Every change of opened goes
 * through OnOpenStateChange, which switches the trigger, animation, price label, explode and shiny
 * components, and layer together. A Restart message calls Init, which closes the box again and
 * rolls new contents. Subclasses change pricing and opening through the virtual methods.
 */
using System;
using CnControls;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

[RequireComponent(typeof(SpriteOutline))]
[RequireComponent(typeof(EButtonNote))]
public class Box : MonoBehaviour
{
    public Transform ItemPlacePt;
    public BoxCfg boxCfg;
    public BoxAudioCfg boxAudioCfg;
    public TMPro.TextMeshPro priceText;
    /// <summary>
    /// Drives all visuals through the subscription made in Start. Assigning the value it already
    /// holds sends no notification.
    /// </summary>
    protected BoolReactiveProperty opened = new BoolReactiveProperty();
    /// <summary>
    /// Rolled by Init from the weighted table. A null cfg means the box is empty.
    /// </summary>
    protected ItemCfgWeight itemInBox;
    Collider2D boxTrigger;
    IBoxAnim anim;
    protected ReactiveProperty<bool> playerInTrigger = new ReactiveProperty<bool>();
    protected AudioSource audioSource;
    BoxExplode explodeOpen;
    _2dxFX_Shiny_Reflect shinyEffect;
    public GameStatus gameStatus;
    /// <summary>
    /// Caches components. A missing one leaves its field null, which later code checks before use.
    /// </summary>
    void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<IBoxAnim>();
        }
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if (boxTrigger == null)
        {
            boxTrigger = GetComponent<Collider2D>();
        }
    }
    /// <summary>
    /// Turns BoxExplode on only for open boxes and moves the object to the "MoveItem" layer when
    /// open, or to "Key" when closed.
    /// </summary>
    void InitExplode(bool opened)
    {
        if (explodeOpen == null)
        {
            explodeOpen = transform.GetComponent<BoxExplode>();
        }
        if (explodeOpen != null)
        {
            explodeOpen.enabled = opened;
        }
        gameObject.layer = opened ? LayerMask.NameToLayer("MoveItem") : LayerMask.NameToLayer("Key");
    }
    /// <summary>
    /// The shine effect runs only while the box is closed.
    /// </summary>
    void InitShiny(bool opened)
    {
        if (shinyEffect == null)
        {
            shinyEffect = transform.GetComponent<_2dxFX_Shiny_Reflect>();
        }
        if (shinyEffect != null)
        {
            shinyEffect.enabled = !opened;
        }
    }
    protected virtual void Start()
    {
        // Only colliders tagged "Player" count. Enter and exit events keep playerInTrigger in step
        // with the player's presence.
        this.gameObject
            .OnTriggerEnter2DAsObservable()
            .Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => playerInTrigger.Value = true)
            .AddTo(this);
        this.gameObject
            .OnTriggerExit2DAsObservable()
            .Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => playerInTrigger.Value = false)
            .AddTo(this);
        // get input
        gameStatus.stayStream
            .Where(_ => playerInTrigger.Value && CnInputManager.GetButtonDown("EButton"))
            .ThrottleFirst(TimeSpan.FromSeconds(0.5f))
            .Subscribe(_ =>
            {
                // Reached only when EButton goes down on a stayStream tick while the player is
                // inside. ThrottleFirst drops further presses for 0.5 s, so a quick double press
                // opens once.
                OpenBox();
            })
            .AddTo(this);
        // A Restart broadcast closes the box and rolls new contents.
        MessageBroker.Default
                .Receive<GameState>()
                .Where(s => s == GameState.Restart)
                .Subscribe(_ =>
                {
                    Init();
                })
                .AddTo(this);

        if (anim == null)
        {
            anim = GetComponent<IBoxAnim>();
        }
        // 监听盒子状态变化
        opened
            .Subscribe(b =>
            {
                OnOpenStateChange(b);
            })
            .AddTo(this);
        // opened is already false, so the closed visuals come from the subscription's first
        // emission. Init here mainly rolls the item and sets the sorting order.
        Init();
    }
    protected virtual void OnOpenStateChange(bool isOpened)
    {
        if (boxTrigger != null)
        {
            boxTrigger.enabled = !isOpened;
        }
        if (anim != null)
        {
            anim.ChangeState(isOpened);
        }
        if (isOpened)
        {
            SetPriceText(string.Empty);
        }
        else
        {
            SetPriceText(PriceText());
        }
        InitExplode(isOpened);
        InitShiny(isOpened);
    }
    public virtual void Init()
    {
        opened.Value = false;
        // 确定盒子里的物品
        itemInBox = boxCfg.GetRandomItem();
        // Lower boxes draw on top. For example, y = 2.3 gives 36.8, which rounds to 37, so the
        // order is -37.
        GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 16) * -1;
    }
    /// <summary>
    /// The returned stream emits on every Restart or PreLoading message and never completes by
    /// itself, so the caller limits how much it takes.
    /// </summary>
    public IObservable<Unit> InitOnMap(MapManager map)
    {
        Init();
        IObservable<Unit> o = MessageBroker.Default
                 .Receive<GameState>()
                 .Where(s => s == GameState.Restart || s == GameState.PreLoading)
                 .Select(_ => Unit.Default);

        return o;
    }
    protected void OpenBox()
    {
        if (CanOpen())
        {
            DoOpen();
        }
        else if (audioSource != null)
        {
            audioSource.PlayOneShot(boxAudioCfg.failedAudioClip);
        }
    }
    protected virtual void DoOpen()
    {
        OnSuccessOpenBox();
    }
    /// <summary>
    /// The item is placed before opened is set. The money is taken after the visuals have switched.
    /// </summary>
    protected virtual void OnSuccessOpenBox()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(boxAudioCfg.openedAudioClip);
        }
        if (itemInBox.cfg != null)
        {
            // 获得物品
            itemInBox.cfg.PutItem(ItemPlacePt.position, boxCfg.localPlayer.prop.Value, itemInBox.itemNum);
        }
        else
        {
            boxCfg.PutEmptyEffect(transform.position);
        }
        opened.Value = true;
        DecressPlayerMoney();
    }
    protected virtual void DecressPlayerMoney()
    {
        boxCfg.localPlayer.prop.Value.playerMoney.Value -= boxCfg.initPrice;
    }
    protected virtual bool CanOpen()
    {
        if (opened.Value)
        {
            return false;
        }
        else
        {
            // Equal money is enough: with 10 money and a price of 10, the box opens and money
            // drops to 0.
            return boxCfg.localPlayer.prop.Value.playerMoney.Value >= boxCfg.initPrice;
        }
    }
    protected void SetPriceText(string text)
    {
        priceText.text = text;
    }
    /// <summary>
    /// A price of 0 or less shows no label. A price of 15 shows "15$".
    /// </summary>
    protected virtual string PriceText()
    {
        if (boxCfg.initPrice > 0)
        {
            return string.Format("{0}$", boxCfg.initPrice);
        }
        return string.Empty;
    }
}
