/*
 * Clears the animator's bPlay flag whenever the attached state exits.
 */
using UnityEngine;

public class UIMineEffectAnimatorPlayState : StateMachineBehaviour 
{
	#region public member function

	public override void OnStateExit( Animator animator , AnimatorStateInfo stateInfo, int layerIndex )
	{
		animator.SetBool( "bPlay" , false );
	}
	#endregion
}
