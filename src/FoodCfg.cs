/*
 * Food item config: eating restores HP by amount times the number eaten, e.g. amount 5 and num 3
 * add 15.
 */
using UnityEngine.UI;
using UnityEngine;

[CreateAssetMenu (fileName = "FoodCfg", menuName = "Item/FoodCfg", order = 0)]
public class FoodCfg : ItemCfg
{
    public int amount;

    public override float EffectRatio(int itemCount)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl player, int num)
    {
        player.playerHP.Value += amount * num;
    }
}
