/*
 * Base for reward assets: OnAdsReward receives a position to place a reward at, and OnNoReward
 * handles a close without reward.
 */
using UnityEngine;

public abstract class IAdsReward : ScriptableObject
{
    public abstract void OnAdsReward(Vector3 pos);
    public abstract void OnNoReward();
}
