/*
 * Lets a sprite target be tapped: while CanAct is set the tap hands the target to the action
 * manager and clears the player's dialog reposition flag. Otherwise, when
 * NeedToChangePositionForTalk is set, the tap raises that flag. Taps are ignored while the pause
 * popup is up.
 */
using ZalvaFen.Character;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    [RequireComponent(typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator))]
    public class SelectedTarget : MonoBehaviour
    {
        [SerializeField]
        private ActionManager actionManager;

        public bool CanAct { get; set; }
        public bool NeedToChangePositionForTalk { get; set; }

        private Animator boxAnimator;
        private const string Interact = "interact";

        void Start()
        {
            boxAnimator = GetComponent<Animator>();
        }

        void OnMouseDown()
        {
            if (GameStatusData.Instance.StatusOfGame == GameStatus.PausePopup)
                return;

            if (CanAct)
            {
                actionManager.Act(this);
                Player.Instance.ChangePositionOnDialog = false;
            }

            // CanAct is read again after Act, so anything Act changes about it already counts in
            // this same tap.
            if (!CanAct && NeedToChangePositionForTalk)
                Player.Instance.ChangePositionOnDialog = true;
        }

        public void InteractIcon()
        {
            // Skipped while the target is inactive, so the interact animation plays only on an
            // active target.
            if (isActiveAndEnabled)
                boxAnimator.Play(Interact);
        }
    }
}
