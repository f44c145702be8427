/*
 * Reward asset that sets earnValue to the current scoreVale value, replacing what earnValue held
 * rather than adding to it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AdsEarnDiamond", menuName = "Ads/AdsEarnDiamond", order = 0)]
public class AdsEarnDiamond : IAdsReward
{
    public IntValue earnValue, scoreVale;
    public override void OnAdsReward(Vector3 pos)
    {
        earnValue.prop.Value = scoreVale.prop.Value;
    }

    public override void OnNoReward()
    {
    }
}
