/*
 * Pet item config: picking it up spawns one pet per item through petCfg, e.g. num 3 calls PutPet
 * three times, and does nothing when petCfg is unset.
 */
using UnityEngine.UI;
using UnityEngine;
[CreateAssetMenu (fileName = "PetItemCfg", menuName = "Item/PetItemCfg", order = 0)]
public class PetItemCfg : ItemCfg
{
    public int amount;
    public PetCfg petCfg;

    public override float EffectRatio(int itemCount)
    {
        return itemCount;
    }

    public override void OnEatItem(PlayerControl player, int num)
    {
        if (petCfg != null)
        {
            for (int i = 0; i < num; i++)
            {
                petCfg.PutPet(player);
            }
        }
    }
}
