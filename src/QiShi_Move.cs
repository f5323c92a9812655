using UnityEngine;

public class QiShi_Move : StateMachineBehaviour
{
    private GameObject player;
    public float speed;
    private Vector3 offest1, offest;
    private float t;
    private float changeTime;
    private int anglespeed;
    private Vector3 randomPos;
    private float gravity;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("attack", 0);
        t = 0;
        anglespeed = 150;
        player = GameObject.FindGameObjectWithTag("Player");
        randomPos = new Vector3(Random.Range(-30, 30), 0, Random.Range(-30, 30));
        changeTime = Random.Range(4, 5);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Gravity builds up by 20 per second while airborne and resets to 0 on landing, so each
        // fall starts from rest.
        if (!animator.gameObject.GetComponent<CharacterController>().isGrounded)
        {
            gravity += Time.deltaTime * 20;
            animator.gameObject.GetComponent<CharacterController>().Move(-animator.transform.up * gravity * Time.deltaTime);
        }
        else
        {
            gravity = 0;
        }
        // Forward motion is applied each frame regardless of grounding; facing turns toward the
        // player at 150 degrees per second.
        animator.gameObject.GetComponent<CharacterController>().Move(animator.transform.forward * Time.deltaTime * speed);
        offest1 = (player.transform.position - animator.transform.position).normalized;
        offest = new Vector3(offest1.x, 0, offest1.z);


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
            // Only attacks 1 to 3, since the max of int Random.Range is excluded.
            int n = Random.Range(1, 4);
            animator.SetInteger("attack", n);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
