using UnityEngine;

public class UISpriteEffect : StateMachineBehaviour
{

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // bPlay is cleared before hiding, so the flag is false when the object is enabled again.
        animator.SetBool("bPlay", false);
        animator.gameObject.SetActive(false);
    }
}
