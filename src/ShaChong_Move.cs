/*
 * Animator state that chases a random point near the player on the ground plane while turning
 * toward the player, and sets "attack" to 2 or 3 at intervals. target holds an offset from the
 * player, not a world position, so the chase point moves with the player.
 */
using UnityEngine;

public class ShaChong_Move : StateMachineBehaviour
{
    private GameObject player;
    private Vector3 offest1, offest;
    private Vector3 target;
    private Vector3 offest2;
    private float t;
    private float changeTime;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("attack", 0);
        player = GameObject.FindGameObjectWithTag("Player");
        target = new Vector3(Random.Range(-30, 30), 0, Random.Range(-30, 30));
        // Integer Random.Range excludes its max, so changeTime is 1 or 2 seconds.
        changeTime = Random.Range(1, 3);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        offest1 = (player.transform.position - animator.transform.position).normalized;
        offest = new Vector3(offest1.x, 0, offest1.z);
        // This velocity is kept only when the body is within 5 units of the chase point; otherwise
        // the assignment below replaces it.
        animator.gameObject.GetComponent<Rigidbody>().velocity = offest * 10;

        float t = Vector3.Angle(animator.transform.forward, offest) / 150;

        if (t < 0.001f)
        {
            animator.transform.forward = offest;
        }
        else
        {
            animator.transform.forward = Vector3.Slerp(animator.transform.forward, offest, Time.deltaTime / t).normalized;
        }
        if(this.t < changeTime)
        {
            this.t += Time.deltaTime;
        }
        else
        {
            this.t = 0;
            int n = Random.Range(2, 4);
            animator.SetInteger("attack", n);
        }
        // Speed is the distance clamped to 10..20, so 35 units away gives 20 and 7 gives 10.
        // Within 5 units a new offset is picked.
        if (Vector3.Distance(player.transform.position + target, animator.transform.position) > 5)
        {
            offest2 = (player.transform.position + target - animator.transform.position);
            float d = Mathf.Clamp(Vector3.Distance(player.transform.position + target, animator.transform.position), 10, 20);
            animator.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(offest2.x, 0, offest2.z).normalized * d;
        }
        else
        {
            target = new Vector3(Random.Range(-30, 30), 0, Random.Range(-30, 30));
        }
    }
}
