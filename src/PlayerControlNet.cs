/*
 * Links a player object to the network through Unity's networking layer. On the local player it
 * turns move and skill input into commands; the server relays each as a client RPC to every copy
 * of the player, which writes it into PlayerControl. Move input is packed into one int to send;
 * the other lifecycle overrides only log and call the base.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using UniRx.Triggers;
using System;
using DG.Tweening;

public class PlayerControlNet : NetworkBehaviour
{
    public PositionValue playerPos;
    public PlayerControl player;
    public BoolValue playerEButton;
    public Vector2Value playerMoveAxis;
    public UnitValue playerSkillSignal;
    public LocalPlayerValue localPlayer;


    private void Awake()
    {
        Debug.Log("b Awake" + isLocalPlayer);
        player = GetComponent<PlayerControl>();
    }

    [Command]
    private void CmdMoveAxis(int i)
    {
        RpcMoveAxis(i);
    }

    [ClientRpc]
    private void RpcMoveAxis(int i)
    {
        // Every copy, the local one included, gets its movement here from the server relay rather
        // than straight from input.
        player._MoveAxis.Value = Int2V2(i);
    }

    [Command]
    private void CmdSkill()
    {
        RpcSkill();
    }

    [ClientRpc]
    private void RpcSkill()
    {
        player._SkillSignal.OnNext(Unit.Default);
    }

    [Command]
    private void CmdSetHp(int hp)
    {
    }

    public override void OnStartServer()
    {
        Debug.Log("b OnStartServer");
        base.OnStartServer();
    }

    public override void OnStartClient()
    {
        Debug.Log("b OnStartClient" + isLocalPlayer);
        base.OnStartClient();
    }

    public override bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initialize)
    {
        Debug.Log("b OnRebuildObservers");
        return base.OnRebuildObservers(observers, initialize);
    }

    public override void OnStartAuthority()
    {
        Debug.Log("b OnStartAuthority");
        base.OnStartAuthority();
    }

    public override void OnStartLocalPlayer()
    {
        base.OnStartLocalPlayer();
        Debug.Log("b OnStartLocalPlayer" + isLocalPlayer);
        // The input subscriptions, camera binding and shared player values are set up only for the
        // player this client owns.
        playerEButton.prop.Value = false;
        playerMoveAxis.prop.Select(v => V2Int(v))
            .Subscribe(v => CmdMoveAxis(v)).AddTo(this);

        playerSkillSignal.prop
              .Subscribe(_ =>
              {
                  CmdSkill();
              })
              .AddTo(this);
        VCamSwitch.Instance.BindPlayer(transform);
        playerPos.Init(player.gameObject);
        localPlayer.prop.Value = player;
    }

    /// <summary>
    /// Each axis becomes a byte of hundredths offset by 128, so only values from -1.28 to 1.27
    /// round-trip; (0.5, -1) gives x 178, y 28, packed as 178 &lt;&lt; 8 | 28 = 45596.
    /// </summary>
    private int V2Int(Vector2 v)
    {
        byte x = (byte)(Mathf.RoundToInt(v.x * 100) + 128);
        byte y = (byte)(Mathf.RoundToInt(v.y * 100) + 128);
        return x << 8 | y;
    }

    /// <summary>
    /// Reverses V2Int: the low byte is y and the next byte is x, each less 128 and divided by 100,
    /// so 45596 gives (0.5, -1).
    /// </summary>
    private Vector2 Int2V2(int i)
    {
        Vector2 v;
        v.y = ((i & 0xff) - 128) / 100.0f;
        v.x = (((i >> 8) & 0xff) - 128) / 100.0f;
        return v;
    }

    void Start()
    {
        Debug.Log("b Start " + isLocalPlayer);
        // Both branches run the same Init and differ only in the local flag passed to
        // PlayerControl.
        if (isLocalPlayer)
        {
            player.isLocalPlayer = true;
            player.Init(0, 0);
        }
        else
        {
            player.isLocalPlayer = false;
            player.Init(0, 0);
        }
    }

    public override void OnSetLocalVisibility(bool vis)
    {
        Debug.Log("b OnSetLocalVisibility " + isLocalPlayer);
        base.OnSetLocalVisibility(vis);
    }
}
