/*
 * Contract for a player movement mode; PlayerControl parents its gun under guntrans.
 */
using UnityEngine;

public abstract class PlayerMotion : MonoBehaviour {
    public Transform guntrans;
    public abstract void Init(PlayerControl player);
    public abstract void OnDead();
    public abstract void OnHit();
}
