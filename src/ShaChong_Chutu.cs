using UnityEngine;

public class ShaChong_Chutu : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clearing ChuTu on entry means the next emerge needs the flag set again.
        animator.SetBool("ChuTu", false);
    }
}
