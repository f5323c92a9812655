using UnityEngine;

/// <summary>
/// Idle state: slows the tagged Boss's Move script to almost nothing, then restores full speed on
/// exit.
/// </summary>
public class JiXieNvHuang_Idel : StateMachineBehaviour
{
    public GameObject JXNH;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        JXNH = GameObject.FindGameObjectWithTag("Boss");
        animator.SetInteger("attack", 0);
        JXNH.GetComponent<Move>().SetSpeed(0.01f);
    }

    //OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        JXNH.GetComponent<Move>().SetSpeed(1f);
    }
}
