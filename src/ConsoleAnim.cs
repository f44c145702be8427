/*
 * Box animation that fires the Animator's "play" trigger when the box opens. A change to closed
 * does nothing.
 */
using UnityEngine;

public class ConsoleAnim : MonoBehaviour, IBoxAnim
{

    Animator anim;
    int playId;

    // Use this for initialization
    void Start()
    {
        if(anim == null)
        {
            anim = GetComponentInChildren<Animator>();
            // Hashes the trigger name once so each call can pass the integer id.
            playId = Animator.StringToHash("play");
        }
    }
    public void ChangeState(bool isOpened)
    {
        if (isOpened)
        {
            anim.SetTrigger(playId);
        }
    }
}
