/*
 * On entering an Animator state, plays the clip with the chosen loop setting on the animator
 * object's AudioSource, if it has one.
 */
using UnityEngine;

public class SoundStateBehaviour : StateMachineBehaviour
{
    public AudioClip clip;
    public bool loop;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var source = animator.GetComponent<AudioSource>();
        if (source != null)
        {
            source.loop = loop;
            source.clip = clip;
            source.Play();
        }
    }
}
