/*
 * Pooled, config-driven breakable object. Init copies hp and a sprite from cfg and fits the
 * collider to the sprite, and attacks reduce hp until Explode runs. Explode places the shared
 * exploder on the object, plays the sound, starts the blast and drops a random item from
 * cfg.boxcfg at the object's position. When the blast reports ExplosionFinished, the object is
 * handed back through cfg.Return.
 */
using System;
using UnityEngine;
using UniRx;
using DG.Tweening;
using Exploder2D;
using UnityEngine.Events;

public class ObjExplode : MonoBehaviour, IAttackable {
    public float hp = 2;
    private Exploder2DObject exploder;
    public ObjExplodeCfg cfg;
    public SpriteRenderer spRenderer;

    void Awake() {
        exploder = Exploder2D.Utils.Exploder2DSingleton.Exploder2DInstance;
        gameObject.tag = "Exploder2D";
    }

    public void Init() {
        hp = cfg.hp;

        var sp = cfg.GetSprite();
        if (sp != null && spRenderer != null) {
            spRenderer.sprite = sp;

            var bc = GetComponent<BoxCollider2D>();
            // The collider covers the lower 80% of the sprite: bounds centre (0, 0.5) and size (1,
            // 2) give offset (0, 0.3) and size (1, 1.6).
            bc.offset = sp.bounds.center + Vector3.down * 0.2f;
            bc.size = new Vector2(sp.bounds.size.x, sp.bounds.size.y * 0.8f);
        }
    }
    /// <summary>
    /// Runs Init, then returns a stream that emits Unit each time the broadcast game state is
    /// Restart or PreLoading.
    /// </summary>
    public IObservable<Unit> InitOnMap(MapManager map) {
        Init();
        return MessageBroker.Default.Receive<GameState>()
                    .Where(s => s == GameState.Restart || s == GameState.PreLoading)
                    .Select(_ => Unit.Default);
    }

    bool isShaking;
    public void OnAttacked(float attack, PlayerItem playerItem) {
        hp -= attack;
        if (hp <= 0) {
            Explode();
        } else if (!isShaking) {
            isShaking = true;
            transform.DOShakePosition(0.2f, 0.1f, 35).OnComplete(
                delegate () { isShaking = false; });
        }
    }
    public void OnAttackedByKnife(float attack, PlayerItem playerItem) {
        hp -= attack;
        if (hp <= 0) {
            Explode();
        }
    }

    public void Explode() {

        if (exploder == null) {
            exploder = Exploder2D.Utils.Exploder2DSingleton.Exploder2DInstance;
        }
        Exploder2DUtils.SetActive(exploder.gameObject, true);

        exploder.gameObject.transform.position = Exploder2DUtils.GetCentroid(gameObject);
        exploder.Radius = 1f;

        GameManager.Instance.PlayExplode();

        exploder.Explode(OnExplosion);

        if (cfg != null && cfg.boxcfg != null) {
            ItemCfgWeight iw = cfg.boxcfg.GetRandomItem();
            if (iw.cfg != null)
                iw.cfg.PutItem(transform.position, cfg.boxcfg.localPlayer.prop.Value, iw.itemNum);
        }
    }

    private void OnExplosion(float time, Exploder2D.Exploder2DObject.ExplosionState state) {
        // Returning only after ExplosionFinished lets the blast run its course before the object
        // goes back to cfg.
        if (state == Exploder2D.Exploder2DObject.ExplosionState.ExplosionFinished && cfg != null) {
            cfg.Return(this);
        }
    }

    void OnCracked() {
    }
}
