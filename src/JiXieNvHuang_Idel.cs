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
        // Writes "attack" as a float, while the move state writes it as an integer; the Animator
        // parameter type must match one of them.
        animator.SetFloat("attack", 0f);
        JXNH.GetComponent<Move>().SetSpeed(0.01f);
    }

    //OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        JXNH.GetComponent<Move>().SetSpeed(1f);
    }
}
