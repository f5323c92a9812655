/*
 * While this animator state runs, it waits a random 2 to 4 seconds, then sets the attack parameter
 * to a random value from 1 to StateCount - 1 and starts a new wait.
 */
using UnityEngine;

public class JiXieHuangHou_MOVE : StateMachineBehaviour
{
    float t, changet;
    public int StateCount;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Integer Random.Range excludes the maximum, so this first wait is always 2. t is not
        // reset here, so time left over from an earlier stay carries into this one.
        changet = Random.Range(2, 3);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (t < changet)
        {
            t += Time.deltaTime;
        }
        else
        {
            int i = Random.Range(1, StateCount);
            animator.SetInteger("attack", i);
            t = 0;
            changet = Random.Range(2, 5);
        }
    }
}
