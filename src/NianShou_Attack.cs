/*
 * While this animator state runs, turns the object on the ground plane toward the Player-tagged
 * object at up to 150 degrees per second, after clearing the attack integer on entry.
 */
using UnityEngine;

public class NianShou_Attack : StateMachineBehaviour
{
    private GameObject player;
    private Vector3 offest1, offest;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("attack", 0);
        player = GameObject.FindGameObjectWithTag("Player");
    }
    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        offest1 = (player.transform.position - animator.transform.position).normalized;
        offest = new Vector3(offest1.x, 0, offest1.z);
        // Seconds a 150°/s turn would take; with the Slerp fraction deltaTime/t, a 90° gap gives t
        // = 0.6 and a 3° step at 0.02 s.
        float t = Vector3.Angle(animator.transform.forward, offest) / 150;

        if (t < 0.001f)
        {
            animator.transform.forward = offest;
        }
        else
        {
            animator.transform.forward = Vector3.Slerp(animator.transform.forward, offest, Time.deltaTime / t).normalized;
        }
    }
}
