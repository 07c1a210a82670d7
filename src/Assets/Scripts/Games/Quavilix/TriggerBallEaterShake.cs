/*
 * An animator state behaviour that sets the "GrowBeforeExplode" trigger when its state exits.
 * State entry does nothing.
 */
using UnityEngine;

public class TriggerBallEaterShake : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
	
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        animator.SetTrigger("GrowBeforeExplode");
	}
}
