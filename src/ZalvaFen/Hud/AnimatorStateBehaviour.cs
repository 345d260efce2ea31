/*
 * Forwards an animator state's enter and exit callbacks to two assignable delegates, so other
 * scripts can react to that state from code; while a delegate is unset the callback does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.Hud
{
    public class AnimatorStateBehaviour : StateMachineBehaviour {
        public UnityAction onEnterAction;
        public UnityAction onExitAction;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            onEnterAction?.Invoke();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            onExitAction?.Invoke();
        }
    }
}
