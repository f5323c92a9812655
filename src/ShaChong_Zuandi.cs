/*
 * Animator state that moves the body on the ground plane toward a random offset around the player
 * while turning toward the player at up to 360°/s. It sets "ChuTu" after 4 or 5 seconds, and
 * ShaChong_Chutu clears that flag when its state is entered.
 */
using UnityEngine;

public class ShaChong_Zuandi : StateMachineBehaviour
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
        target = new Vector3(Random.Range(-40, 40), 0, Random.Range(-40, 40));
        changeTime = Random.Range(4, 6);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Velocity is assigned up to three times this frame, and the Rigidbody keeps the last one
        // reached.
        animator.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(offest2.x, 0, offest2.z).normalized * 15;
        offest1 = (player.transform.position - animator.transform.position).normalized;
        offest = new Vector3(offest1.x, 0, offest1.z);
        animator.gameObject.GetComponent<Rigidbody>().velocity = offest * 20;

        // Turn time at 360°/s; a 90° gap gives 0.25 s.
        float t = Vector3.Angle(animator.transform.forward, offest) / 360;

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
            animator.SetBool("ChuTu", true);
        }

        // Distances are never negative, so this branch runs unless the body is exactly on both
        // points. The chase speed is that distance clamped to 10..20.
        if (Vector3.Distance(player.transform.position + target, animator.transform.position) > 0 || Vector3.Distance(player.transform.position, animator.transform.position) > 0)
        {
            offest2 = (player.transform.position + target - animator.transform.position);
            float d = Mathf.Clamp(Vector3.Distance(player.transform.position + target, animator.transform.position), 10, 20);
            animator.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(offest2.x, 0, offest2.z).normalized * d;
        }
        else
        {
            // Picks a fresh offset in -40..39 on each ground axis.
            target = new Vector3(Random.Range(-40, 40), 0, Random.Range(-40, 40));
        }
    }
}
