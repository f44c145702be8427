/*
 * Deactivates the animator's GameObject when the animator leaves the state this behaviour sits on.
 */
using UnityEngine;
using PolyNav;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class EndClose : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
