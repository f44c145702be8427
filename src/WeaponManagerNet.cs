/*
 * Networked input bridge. Only the local player's instance subscribes to its input values. Each
 * change goes to the server as a Command and is replayed on every client by a ClientRpc into that
 * player's WeaponManager. Every instance records local ownership and equips defaultGun in Start.
 */
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using System;

public class WeaponManagerNet : NetworkBehaviour
{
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

    void Awake()
    {
        selectWeaponId.prop.Value = 0;
        wMgr = GetComponent<WeaponManager>();
    }

    [Command]
    private void CmdFireAxis(int axis) => RpcFire(axis);

    [ClientRpc]
    private void RpcFire(int axis) => wMgr._FireAxis.Value = Int2V2(axis);

    [Command]
    private void CmdFirePress(bool b) => RpcFirePress(b);

    [ClientRpc]
    private void RpcFirePress(bool b) => wMgr._FirePress.Value = b;

    [Command]
    private void CmdUIChangeWeapon(int i) => RpcUIChangeWeapon(i);

    [ClientRpc]
    private void RpcUIChangeWeapon(int i) => wMgr.UIChangeWeapon(i);

    /// <summary>
    /// Subscribing here rather than in Awake keeps remote copies of the player from sending the
    /// shared input values.
    /// </summary>
    public override void OnStartLocalPlayer() {
        base.OnStartLocalPlayer();

        playerFireAxis.prop.Select(v => V2Int(v)).Subscribe(v => CmdFireAxis(v)).AddTo(this);
        firePress.prop.Subscribe(b => CmdFirePress(b)).AddTo(this);
        selectWeaponId.prop.Where(i => i > 0)
                           .Subscribe(i => {
                               CmdUIChangeWeapon(i);
                           }).AddTo(this);
    }

    private int V2Int(Vector2 v) {
        // Uses the same packing as the local bridge, so the axis travels as one int. Components
        // outside about -1.28 to 1.27 wrap around in the byte cast.
        return (byte)(Mathf.RoundToInt(v.x * 100) + 128) << 8 | (byte)(Mathf.RoundToInt(v.y * 100) + 128);
    }
    private Vector2 Int2V2(int i) {
        Vector2 v;
        v.y = ((i & 0xff) - 128) / 100f;
        v.x = (((i >> 8) & 0xff) - 128) / 100f;
        return v;
    }

    void Start() {
        wMgr.isLocalPlayer = isLocalPlayer;
        // Runs on every client, so each copy of the player gets its own default weapon.
        wMgr.AddWeapon(defaultGun,1);
    }
}
