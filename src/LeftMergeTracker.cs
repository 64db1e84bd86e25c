/*
 * On state exit, destroys this object's Spaceship through its Destroy method.
 */
using UnityEngine;

public class LeftMergeTracker : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Spaceship>().Destroy();
    }
}
