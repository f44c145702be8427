/*
 * Pickup placed on the map, rented from a config's pool and returned to it. Init sets the sprite,
 * the count label and the effect frame, and lifts the item one unit. When a player dropped the
 * item, it jumps to a free neighbouring spot found by circle casts against walls. Touching an
 * object tagged Player applies the config's pickup effect and returns the item. A Restart or
 * PreLoading game state also returns the item if it is active.
 */
using UnityEngine;
using TMPro;
using UniRx;
using DG.Tweening;

public class ItemOnMap : PoolableBase {

    public ItemCfg cfg;
    public SpriteRenderer spRenderer;
    public TextMeshPro numText;
    public int num = 1;
    public GameObject frameObj;
    public ContactFilter2D wallfilter2D;
    /// <summary>
    /// Reused buffer for the casts; only whether any hit was stored is checked.
    /// </summary>
    RaycastHit2D[] wallhit2Ds = new RaycastHit2D[10];
    protected virtual void Start() {
        // Items placed in the scene with a config already set initialise themselves here; pooled
        // items are initialised by PutItem instead.
        if (cfg != null){
            spRenderer.sprite = cfg.icon;
            Init(cfg, num, transform.position);
        }

        Observable.Where(MessageBroker.Default.Receive<GameState>(),
            s=>s == GameState.Restart || s == GameState.PreLoading
        ).Subscribe(_=> { OnGameStateChange(); }).AddTo(this);
    }

    void OnGameStateChange() {
        if (gameObject.activeSelf) {
            cfg.ReturnItem(this);
        }
    }

    public virtual void Init(ItemCfg acfg, int anum, Vector3 position, PlayerControl player = null) {
        cfg = acfg;
        num = anum;

        if (cfg != null)
        {
            spRenderer.sprite = cfg.icon;
        }
        if (numText != null)
        {
            numText.text = num > 1 ? num.ToString() : string.Empty;
        }
        if (frameObj != null) {
            frameObj.SetActive(cfg.type == ItemType.Effect);
        }
        // Raises the given point by one unit before placing the item and before choosing the jump
        // target.
        position.y += 1;
        transform.position = position;
        if (player != null)
        {
            FlyOut(player, position + GetPutDir(position));
        }
    }

    //从玩家向外飞的动画
    public virtual void FlyOut(PlayerControl player, Vector3 endPos)
    {
        var col = GetComponent<BoxCollider2D>();
        var bounds = spRenderer.sprite.bounds;
        col.size = bounds.size;
        col.offset = bounds.center;
        // The box is first sized to the sprite, then kept off during the 0.3-second jump, so the
        // item cannot be collected in mid-flight.
        col.enabled = false;
        transform.DOJump(endPos, 0.2f, 1, 0.3f).OnComplete(() =>
        {
            col.enabled = true;
        });
    }

    protected virtual void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            OnItemReachPlayer(other.GetComponentInParent<PlayerControl>());
        }
    }

    protected void OnItemReachPlayer(PlayerControl player)
    {
        cfg.OnEatItem(player, num);
        cfg.ReturnItem(this);
    }

    public override void OnBeforeRent() {
        GetComponent<Collider2D>().enabled = true;
    }

    public override void OnBeforeReturn() {
        // Because cfg is cleared on return, a pooled item needs Init before its next use.
        cfg = null;
    }

    public Vector3 GetPutDir(Vector3 startPos)
    {
        // Tries down, right, left and then up, each 2 units; the first direction with no wall hit
        // wins, and a zero result means the item lands where it is.
        float scale = 2;
        if (!WallTest(startPos, Vector3.down, scale))
            return Vector3.down * scale;
        if (!WallTest(startPos, Vector3.right, scale))
            return Vector3.right * scale;
        if (!WallTest(startPos, Vector3.left, scale))
            return Vector3.left * scale;
        if (!WallTest(startPos, Vector3.up, scale))
            return Vector3.up * scale;
        return Vector3.zero;
    }

    public bool WallTest(Vector3 startPos,Vector2 dir,float scale) {
        var hitCount = Physics2D.CircleCast(startPos, 0.1f, dir, wallfilter2D, wallhit2Ds, scale);
        return hitCount > 0;
    }
}
