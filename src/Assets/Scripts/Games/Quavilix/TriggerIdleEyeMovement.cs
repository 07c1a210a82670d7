/*
 * Sets the animator's "Idle" trigger each time its state is entered.
 */
using UnityEngine;

public class TriggerIdleEyeMovement : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetTrigger("Idle");
	}	
}
