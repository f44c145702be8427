/*
 * Gold pickup that is drawn toward the player by a FollowBehavior and counts as collected on
 * arrival. Its empty OnBeforeRent replaces the base version that re-enables the collider.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class GoldOnMap : ItemOnMap {

    public override void OnBeforeRent() {
    }

    public override void FlyOut(PlayerControl player, Vector3 dir)
    {
        if (player != null) {
            var fb = GetComponent<FollowBehavior>();
            fb.FlyOut(player.transform, ()=>
            {
                OnItemReachPlayer(player);
            });
        }
    }
}
