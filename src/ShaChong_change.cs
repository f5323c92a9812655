using UnityEngine;

public class ShaChong_change : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clearing IsChange on exit stops the change animation from playing again.
        animator.SetBool("IsChange", false);
    }
}
