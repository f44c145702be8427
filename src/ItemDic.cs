/*
 * Asset listing item configs: Init prepares each config's pool, and GetCfg returns the first
 * config with a matching id, or null when none matches.
 */
using UnityEngine;
[CreateAssetMenu (fileName = "ItemDic", menuName = "Item/ItemDic", order = 0)]
public class ItemDic : ScriptableObject {

    public ItemCfg[] cfgs;

    public void Init() {
        for (int i = 0;i < cfgs.Length;i++) {
            cfgs[i].InitPool();
        }
    }

    public ItemCfg GetCfg(int id) {
        for (int i = 0;i < cfgs.Length;i++) {
            if (cfgs[i].id == id) {
                return cfgs[i];
            }
        }
        return null;
    }
}
