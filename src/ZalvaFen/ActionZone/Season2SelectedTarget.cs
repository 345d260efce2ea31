/*
 * Clickable marker for a zone. A mouse click or the trigger's ActNow call forwards to the
 * manager's Act when CanAct is true. When CanAct is false but repositioning is needed, it instead
 * tells the player to walk to the act position. Clicks are ignored while the game is in
 * PausePopup.
 */
using ZalvaFen.Character;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    [RequireComponent(typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator))]
    public class Season2SelectedTarget : MonoBehaviour
    {
        public bool CanAct {
            get => canAct;
            set => canAct = value;
        }

        [SerializeField] private bool canAct;

        [SerializeField] private Season2ActionManager actionManager;

        public bool NeedToChangePositionForAct { get; set; }

        [Space] [SerializeField] private bool useAnimation;
        [SerializeField] private Animator boxAnimator;
        private const string Interact = "interact";

        private void Start()
        {
            // The Animator is guaranteed by RequireComponent and overrides any assigned one.
            boxAnimator = GetComponent<Animator>();
        }

        private void OnMouseDown()
        {
            ActNow();
        }

        public void ActNow()
        {
            if (GameStatusData.Instance.StatusOfGame == GameStatus.PausePopup)
            {
                return;
            }

            if (canAct)
            {
                actionManager.Act(this);
                // After acting, any pending walk to the act position is cancelled.
                Season2Player.Instance.ChangePositionToAct = false;
            }

            // Reached when the player is too close in a dialog zone; the trigger calls Act once
            // the player arrives.
            if (!canAct && NeedToChangePositionForAct)
            {
                Season2Player.Instance.ChangePositionToAct = true;
            }
        }
        
        /// <summary>
        /// Plays the "interact" state; nothing happens unless useAnimation is set.
        /// </summary>
        public void InteractIcon()
        {
            if (transform == isActiveAndEnabled && useAnimation)
            {
                boxAnimator.Play(Interact);
            }
        }
    }
}
