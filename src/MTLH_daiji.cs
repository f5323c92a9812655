/*
 * Idle state that fires the "Attack" trigger after a random 1 to 2 seconds when isScend is set, or
 * 2 to 3 seconds otherwise, and repeats while the state runs. With isScend set, it also fires
 * "IsAttack" on the object tagged "hua" at the same moment.
 */
using UnityEngine;

public class MTLH_daiji : StateMachineBehaviour
{
    float t, ChangeT;
    Animator ani;

    public bool isScend;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        t = 0;
        if(isScend==true)
        {
            ChangeT = Random.Range(1, 3);
        }
        else
        {
            ChangeT = Random.Range(2, 4);
        }

        if(isScend)
        {
            // ani is looked up only when isScend is true, which is also the only case in which
            // OnStateUpdate uses it.
            ani = GameObject.FindGameObjectWithTag("hua").GetComponent<Animator>();
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        t += Time.deltaTime;
        if (t>ChangeT)
        {
            animator.SetTrigger("Attack");
            if(isScend)
            {
                ani.SetTrigger("IsAttack");
            }
            t = 0;
        }
    }
}
