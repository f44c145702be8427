/*
 * Holds a player's weapon inventory and the one equipped weapon, and drives automatic aiming.
 * AddWeapon stacks duplicates by cfg id or instantiates a new weapon under guntrans, and enforces
 * the slot limit by throwing the equipped weapon away. PutOn and PutDown swap the equipped weapon,
 * and every equip-time subscription is kept in weapondisposables so that PutDown's Clear ends
 * them. While in a level, a timer for the equipped weapon scans nearby colliders and pushes the
 * direction to the nearest one into _FireAxis.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class WeaponManager : MonoBehaviour {
    /// <summary>
    /// reference
    /// </summary>
    public Transform guntrans;
    public GameStatus gameStatus;
    public Animator rechargeAnim;
    public IntValue _WeaponFireJoystickSwitch;
    public BoolValue handFocusValue;

    /// <summary>
    /// 存储属性
    /// </summary>
    public ReactiveProperty<Vector2> _FireAxis = new ReactiveProperty<Vector2>();
    public BoolReactiveProperty _FirePress = new BoolReactiveProperty();
    public ReactiveProperty<Weapon> weapon = new ReactiveProperty<Weapon>();
    public ReactiveCollection<Weapon> weaponList = new ReactiveCollection<Weapon>();

    /// <summary>
    /// 武器逻辑
    /// </summary>
    private CompositeDisposable weapondisposables = new CompositeDisposable();
    public ContactFilter2D filter2D;
    /// <summary>
    /// Fixed-size buffer, so each scan sees at most three hits.
    /// </summary>
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[3];
    public float scanInterval = 0.1f;
    public float scanRadius = 7;
    public bool isLocalPlayer = true;

    

    public void Reset() {
        foreach (var w in weaponList) {
            PutDown(w);
        }
        weaponList.Clear();
    }
    /// <summary>
    /// 放置武器—背包
    /// </summary>
    /// <param name="cfg"></param>
    public void AddWeapon(WeaponCfg cfg, int num) {
        foreach (var w in weaponList) {
            if (w.cfg.id == cfg.id) {
                PlayGetSound(cfg.getSound);
                w.num.Value += num;
                return;
            }
        }
        /// 实例子弹
        Weapon weap = Instantiate(cfg.weaponPrefab);
        weap.transform.SetParent(guntrans, false);
        weap.gameObject.SetActive(false);
        weap.Init(this, num);

        weaponList.Add(weap);
        PlayGetSound(cfg.getSound);

        // Slot limit: with weaponFrameNum 2, holding A (equipped) and B, adding C makes the count
        // 3. A is then dropped, which leaves no weapon equipped, so C is put on below.
        if (DataStoreLogin.Instance != null && weaponList.Count > DataStoreLogin.Instance.weaponFrameNum && weapon.Value != null) {
            RemoveWeapon(weapon.Value);
        }
        if (weapon.Value == null) {
            PutOn(weap);
        }
    }
    public void PlayGetSound(AudioClip getSound) {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null && getSound != null) {
            audioSource.PlayOneShot(getSound);
        }
    }

    /// <summary>
    /// 拿起子弹
    /// </summary>
    /// <param name="w"></param>
    private void PutOn(Weapon w) {
        w.gameObject.SetActive(true);
        w.PutOn(this, weapondisposables);

        if (isLocalPlayer) {
            _WeaponFireJoystickSwitch.prop.Value = (int)w.cfg.weaponFireJoystickType;
        }
        weapon.Value = w;
        //设置scanR

        Observable.Interval(TimeSpan.FromSeconds(w.cfg.scanInterval))
                  .Where((_) => gameStatus.gameState.Value == GameState.InLevel)
                  .Subscribe(_ => {
                      OnScanInterval(w.cfg.scanRadius);
                  }).AddTo(weapondisposables)
                  .AddTo(this);
    }

    private void OnScanInterval(float wscanR) {
        if (handFocusValue.prop.Value) return;

        // The effective radius is the smaller of the manager's cap and the weapon's own scan
        // radius.
        float cur = Mathf.Min(scanRadius, wscanR);

        // A zero direction and zero distance make this a plain overlap test of the circle.
        int hitcount = Physics2D.CircleCast(transform.position, cur, Vector2.zero, filter2D, hit2Ds, 0f);

        if (hitcount > 0) {
            Vector3 target = GetTargetDir(hit2Ds, hitcount);
            if (target != Vector3.zero) {
                // Forced notify so that the same direction still fires again on every scan.
                _FireAxis.SetValueAndForceNotify(target);
            }
        }
    }
    private Vector3 GetTargetDir(RaycastHit2D[] hit2Ds, int count) {
        // Starting above scanRadius lets any hit inside the scan circle win. Vector3.zero comes
        // back when nothing is closer, and the caller skips that value.
        float dist = scanRadius + 1;
        Vector3 target = Vector3.zero;
        for (int c = 0; c < count; ++c) {
            var h = hit2Ds[c];

            Vector3 dir = h.transform.position - transform.position;
            float mag = dir.magnitude;
            if (mag < dist) {
                dist = mag;
                target = dir;
            }
        }
        return target;
    }

    /// <summary>
    /// 切换子弹
    /// </summary>
    private void PutDown(Weapon w) {
        // Clears the equipped slot and every equip subscription, regardless of which w is passed.
        weapon.Value = null;
        weapondisposables.Clear();
        if (w != null) {
            w.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 移除子弹
    /// </summary>
    public void RemoveWeapon(Weapon w) {
        if (w != null) {
            weaponList.Remove(w);
            PutDown(w);
            ThrowWeapon(w);
        }
    }
    private void ThrowWeapon(Weapon w) {
        if (w != null) {
            PlayerControl pc = GetComponent<PlayerControl>();
            // Drops the weapon as a pickup 1.5 units below the player, carrying its full count,
            // then destroys the held instance.
            w.cfg.PutItem(transform.position + 1.5f * Vector3.down,
                            pc, w.num.Value);
            Destroy(w.gameObject);
        }
    }
    public void ChangeWeapon(Weapon w) {
        if (w != null) {
            Weapon current = weapon.Value;
            if (current != null) {
                PutDown(current);
            }
            PutOn(w);
        }
    }
    private Weapon FindWeaponOf(int id) {
        foreach (var w in weaponList) {
            if (w.cfg.id == id) {
                return w;
            }
        }
        return null;
    }
    public void UIChangeWeapon(int id) {
        // An unknown id yields null, which ChangeWeapon ignores.
        ChangeWeapon(FindWeaponOf(id));
    }
}
