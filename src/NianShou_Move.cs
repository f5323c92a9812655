using UnityEngine;

public class NianShou_Move : StateMachineBehaviour
{
    private GameObject player;
    private Vector3 offest1, offest;
    private Vector3 target;
    private Vector3 offest2;
    private float t;
    private float changeTime;
    private int anglespeed;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("attack", 0);
        t = 0;
        anglespeed = 150;
        player = GameObject.FindGameObjectWithTag("Player");
        target = new Vector3(Random.Range(-50, 50), 0, Random.Range(-50, 50)) + player.transform.position;
        changeTime = Random.Range(4f, 5f);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        offest1 = (target - animator.transform.position).normalized;
        offest = new Vector3(offest1.x, 0, offest1.z);


        // This local t is the turn time at anglespeed degrees per second and shadows the timer
        // field; this.t below is the timer.
        float t = Vector3.Angle(animator.transform.forward, offest) / anglespeed;

        if (t < 0.001f)
        {
            animator.transform.forward = offest;
        }
        else
        {
            animator.transform.forward = Vector3.Slerp(animator.transform.forward, offest, Time.deltaTime / t).normalized;
        }
        if (this.t < changeTime)
        {
            this.t += Time.deltaTime;
        }
        else
        {
            this.t = 0;
            // Int Random.Range excludes its max, so attacks 1 to 4 are chosen.
            int n = Random.Range(1, 5);
            animator.SetInteger("attack", n);
        }

        // Within 5 units the target is re-rolled instead of moving, so the boss never stops at a
        // point.
        if (Vector3.Distance(target, animator.transform.position) > 5)
        {
            offest2 = (target - animator.transform.position);
            // Speed follows distance but stays between 10 and 20; at 50 units away it moves at 20.
            float d = Mathf.Clamp(Vector3.Distance(target, animator.transform.position), 10, 20);
            animator.gameObject.GetComponent<Rigidbody>().velocity = animator.transform.forward.normalized * d;
        }
        else
        {
            if (Random.value > 0.5f)
            {
                target = new Vector3(Random.Range(-50, 50), 0, Random.Range(-50, 50)) + player.transform.position;
            }
            else
            {
                target = player.transform.position;
            }
        }

        // Inside 10 units of the player the target is re-rolled every frame.
        if (Vector3.Distance(player.transform.position, animator.transform.position) < 10)
        {
            anglespeed = 360;
            if (Random.value > 0.5f)
            {
                target = new Vector3(Random.Range(-50, 50), 0, Random.Range(-50, 50)) + player.transform.position;
            }
            else
            {
                target = player.transform.position;
            }
        }
        else
        {
            anglespeed = 150;
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Velocity is zeroed so the rigidbody does not keep drifting in the next state.
        animator.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
