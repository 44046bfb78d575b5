/*
 * When the animator leaves this state, sets the bool parameter named by parameter to
 * parameterValue.
 */
using UnityEngine;

public class AnimBehaviour : StateMachineBehaviour
{
    public string parameter;
    public bool parameterValue = false;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(parameter, parameterValue);

    }
}
