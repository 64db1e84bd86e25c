/*
 * On state exit, calls ChangeShip and then SpawnEffectMerge on this object's Spaceship.
 */
using UnityEngine;

public class RightMergeTracker : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Spaceship>().ChangeShip();
        animator.GetComponent<Spaceship>().SpawnEffectMerge();
    }
}
