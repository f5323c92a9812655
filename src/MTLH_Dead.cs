/*
 * On entering this animator state, fires the "Dead" trigger on the Animator of an object tagged
 * "hua", so that object's death plays along with this one.
 */
using UnityEngine;

public class MTLH_Dead : StateMachineBehaviour
{
    Animator ani;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ani = GameObject.FindGameObjectWithTag("hua").GetComponent<Animator>();
        ani.SetTrigger("Dead");
    }
}
