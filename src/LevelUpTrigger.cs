/*
 * Reactivates and triggers the level-up animator each time the parent PlayerControl's level
 * increases.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelUpTrigger : MonoBehaviour
{
    public Animator anim;
    int playId;
    void Start()
    {
        PlayerControl c = GetComponentInParent<PlayerControl>();
        // Zipping with Skip(1) pairs each level with the next, so 2 then 3 yields 1, while drops
        // and repeats yield nothing.
        c.cfgCtrl.playerLevel.Zip(c.cfgCtrl.playerLevel.Skip(1), (a, b) => b - a)
            .Where(n => n > 0)
            .Subscribe(l => OnLevelUp(l));
        
        playId = Animator.StringToHash("play");
    }
    void OnLevelUp(int level)
    {
        anim.gameObject.SetActive(true);
        anim.SetTrigger(playId);
    }
}
