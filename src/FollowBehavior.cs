using System;
using UnityEngine;

/// <summary>
/// Flies out from where it is for cfg.idleTime, then homes in on the target the way
/// BoomerangBullet returns, and calls onReach once on arrival.
/// </summary>
public class FollowBehavior : MonoBehaviour
{
    public FollowCfg cfg;
    const float driftSpeed = 1f;
    private Transform target;
    private Action onReach;
    private Vector3 drift;
    private float tempTime;

    public void FlyOut(Transform atarget, Action aonReach)
    {
        target = atarget;
        onReach = aonReach;
        tempTime = 0;
        // Drifts away from the target while idle.
        drift = (transform.position - target.position).normalized * driftSpeed;
    }

    void FixedUpdate()
    {
        if (target == null)
        {
            return;
        }
        tempTime += Time.fixedDeltaTime;
        if (tempTime < cfg.idleTime)
        {
            transform.position += drift * Time.fixedDeltaTime;
            return;
        }
        var diff = target.position - transform.position;
        float step = Mathf.Lerp(2, cfg.maxVelocity, (tempTime - cfg.idleTime) * cfg.accelery) * Time.fixedDeltaTime;
        // Arrival is anything within one step, so a fast follower cannot pass through the target.
        if (diff.magnitude <= step)
        {
            var reach = onReach;
            target = null;
            onReach = null;
            reach();
            return;
        }
        transform.position += diff.normalized * step;
    }

    // A follower put away (returned to its pool) stops, so an old flight never ends later.
    void OnDisable()
    {
        target = null;
        onReach = null;
    }
}
