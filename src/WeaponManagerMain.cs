/*
 * Local input bridge. Fire axis, fire press and weapon selection values are forwarded straight
 * into the WeaponManager on the same object through the Cmd/Rpc pairs, which here are ordinary
 * method calls.
 */
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using System;

public class WeaponManagerMain : MonoBehaviour {
    /// <summary>
    /// ref
    /// </summary>
    private WeaponManager wMgr;

    /// <summary>
    /// watch
    /// </summary>
    public Vector2Value playerFireAxis;
    public BoolValue firePress;
    public IntValue weaponFireJoystickSwitch;
    public WeaponCfg defaultGun;

    /// <summary>
    /// ui element
    /// </summary>
    public IntValue selectWeaponId;

    void Awake() {
        // Set to 0 before Init subscribes, so the immediate replay of the current value is dropped
        // by the i > 0 filter.
        selectWeaponId.prop.Value = 0;
        wMgr = GetComponent<WeaponManager>();
        Init();
    }

    private void CmdFireAxis(int axis) => RpcFire(axis);

    private void RpcFire(int axis) => wMgr._FireAxis.SetValueAndForceNotify(Int2V2(axis));

    private void CmdFirePress(bool b) => RpcFirePress(b);

    private void RpcFirePress(bool b) => wMgr._FirePress.Value = b;

    private void CmdUIChangeWeapon(int i) => RpcUIChangeWeapon(i);

    private void RpcUIChangeWeapon(int i) => wMgr.UIChangeWeapon(i);

    public void Init() {
        playerFireAxis.prop.Select(v => V2Int(v)).Subscribe(v => CmdFireAxis(v)).AddTo(this);
        firePress.prop.Subscribe(b => CmdFirePress(b)).AddTo(this);

        // Repeated ids are ignored, and switches are limited to one per 0.2 s.
        selectWeaponId.prop.DistinctUntilChanged()
                           .ThrottleFirst(TimeSpan.FromSeconds(0.2f))
                           .Where(i => i > 0)
                           .Subscribe(i => {
                               CmdUIChangeWeapon(i);
                           }).AddTo(this);
    }

    private int V2Int(Vector2 v) {
        // Packs each axis into a byte at 0.01 steps, offset by 128. For example, (0.5, -0.25)
        // gives 178 << 8 | 103 = 45671, which Int2V2 turns back into (0.5, -0.25).
        return (byte)(Mathf.RoundToInt(v.x * 100) + 128) << 8 | (byte)(Mathf.RoundToInt(v.y * 100) + 128);
    }
    private Vector2 Int2V2(int i) {
        Vector2 v;
        v.y = ((i & 0xff) - 128) / 100f;
        v.x = (((i >> 8) & 0xff) - 128) / 100f;
        return v;
    }

    void Start() {
        wMgr.isLocalPlayer = true;
    }
}
