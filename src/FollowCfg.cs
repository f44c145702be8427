using UnityEngine;

/// <summary>
/// How a follower homes in: it drifts for idleTime, then its speed rises from 2 toward maxVelocity
/// at accelery per second of following.
/// </summary>
[CreateAssetMenu(fileName = "FollowCfg", menuName = "Data/FollowCfg", order = 0)]
public class FollowCfg : ScriptableObject
{
    public float idleTime = 0.5f;
    public float maxVelocity = 15;
    public float accelery = 0.5f;
}
