/*
 * An animator state behaviour that calls the BallEaterObstacle's Explode on state entry and
 * ClearAfterExplosion on exit.
 */
using UnityEngine;

public class TriggerExplodeBallEater : StateMachineBehaviour 
{
	public override void OnStateEnter(Animator animator , AnimatorStateInfo stateInfo , int layerIndex)
	{
		animator.gameObject.GetComponent<BallEaterObstacle>().Explode();
	}
	public override void OnStateExit(Animator animator , AnimatorStateInfo stateInfo , int layerIndex)
	{
		animator.gameObject.GetComponent<BallEaterObstacle>().ClearAfterExplosion();
	}	
}
