/*
 * Deactivates the animator's game object when the attached state is entered.
 */
using UnityEngine;

public class UIMineEffectAnimatorReadyState : StateMachineBehaviour 
{
	#region public member function
	
	public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		animator.gameObject.SetActive ( false );
	}
	#endregion
}
