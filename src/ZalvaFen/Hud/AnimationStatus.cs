/*
 * On entering its animator state, tells the game HUD to switch the tablet button on.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class AnimationStatus : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GameManager.Instance.gameHud.TurnOnUiTabletButton();
        }
    }
}
