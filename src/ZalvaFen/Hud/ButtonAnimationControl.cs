/*
 * Defers a game status change until an animator state finishes: GetAnimationStatus stores the
 * request, and leaving the state broadcasts it with no delay when changeMenu was true.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class ButtonAnimationControl : StateMachineBehaviour
    {
        /// <summary>
        /// Stored values persist, so every later exit of the state rebroadcasts the same status
        /// until GetAnimationStatus is called with false.
        /// </summary>
        private bool ChangeMenu { get; set; }
        private GameStatus Status { get; set; }
        
        public void GetAnimationStatus(bool changeMenu, GameStatus status)
        {
            ChangeMenu = changeMenu;
            Status = status;
        }
        
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (ChangeMenu)
            {
                GameStatusData.Instance.responseGameStatus(Status,0);
            }
        }
    }
}
