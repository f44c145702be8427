/*
 * Plays the box's "play" animation trigger once a box becomes opened; a change back to closed does
 * nothing.
 */
using UnityEngine;

public class AdsBoxAnim : MonoBehaviour, IBoxAnim
{
    private Animator anim;
    private int playId;

    void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
            playId = Animator.StringToHash("play");
        }
    }

    public void ChangeState(bool isOpened)
    {
        if(isOpened)
        {
            anim.SetTrigger(playId);
        }
    }
}
