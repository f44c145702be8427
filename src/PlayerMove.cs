using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Moves the player's body by its move axis each physics step; serves on foot and on mobile alike.
/// </summary>
public class PlayerMove : PlayerMotion
{
    public Animator anim;
    Rigidbody2D rb;
    IDisposable moving;

    /// <summary>
    /// Reads _MoveAxis each step, since MainPlayer.Init may swap the property after this; a second
    /// Init replaces the first one's stepping.
    /// </summary>
    public override void Init(PlayerControl player)
    {
        rb = player.GetComponent<Rigidbody2D>();
        if (moving != null)
        {
            moving.Dispose();
        }
        moving = Observable.EveryFixedUpdate()
            .Subscribe(_ => rb.velocity = player._MoveAxis.Value * player.m_MoveSpeed)
            .AddTo(this);
    }

    public override void OnDead()
    {
        moving.Dispose();
        rb.velocity = Vector2.zero;
    }

    public override void OnHit()
    {
        anim.SetTrigger("hit");
    }
}
