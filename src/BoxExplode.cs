/*
 * Destructible box that takes damage through IAttackable. Regular hits shake it while it survives,
 * knife hits only subtract hp, and reaching zero hp runs Explode. Explode borrows the shared
 * Exploder2D singleton, moves it to the box centre and plays the explosion sound. It may also drop
 * a random prize from explodePrize at the Box component's item point.
 */
using UnityEngine;
using DG.Tweening;
using Exploder2D;
using UnityEngine.Events;

public class BoxExplode : MonoBehaviour, IAttackable {
    public float hp = 2;
    public float initHp = 2;
    private Exploder2D.Exploder2DObject exploder;

    public BoxCfg explodePrize;


    void Awake() {
        exploder = Exploder2D.Utils.Exploder2DSingleton.Exploder2DInstance;
        gameObject.tag = "Exploder2D";
    }

    void OnEnable() {
        // Restores full health each time the object is enabled, so a reused box starts again at
        // initHp.
        hp = initHp;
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
        exploder.Explode(OnExplosion);

        GameManager.Instance.PlayExplode();

        if (explodePrize != null) {
            ItemCfgWeight iw = explodePrize.GetRandomItem();
            // A null cfg on the drawn entry means no prize is dropped.
            if (iw.cfg != null)
                iw.cfg.PutItem(GetComponent<Box>().ItemPlacePt.position,
                                explodePrize.localPlayer.prop.Value,iw.itemNum);
        }
    }

    private void OnExplosion(float time, Exploder2D.Exploder2DObject.ExplosionState state) {
        if (state == Exploder2D.Exploder2DObject.ExplosionState.ExplosionFinished) {
        }
    }

    void OnCracked() {
    }



}
