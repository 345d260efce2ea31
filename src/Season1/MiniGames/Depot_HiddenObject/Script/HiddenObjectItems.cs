/*
 * One findable object in the scene. A tap is forwarded to HiddenObjectItemHandler, and Click plays
 * the select animation and particles before hiding the object.
 */
using System.Collections;
using ZalvaFen.Managers;
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class HiddenObjectItems : MonoBehaviour
    {
        /// <summary>
        /// Read by the handler's hit test. It is filled in Awake, and RequireComponent keeps a
        /// BoxCollider2D present.
        /// </summary>
        [HideInInspector] public BoxCollider2D box;

        public int itemIndex;
        private Animator animator;
        private static readonly int Select = Animator.StringToHash("Select");
        private static readonly int Show = Animator.StringToHash("Show");

        private const float Delay = .31f;

        private void Awake()
        {
            box = GetComponent<BoxCollider2D>();
            animator = GetComponent<Animator>();
        }

        public void Click()
        {
            StartCoroutine(TurnOffObject());
        }

        /// <summary>
        /// The position is taken before the wait so both particles use the same spot. The moving
        /// particle starts only after Delay, once the object is hidden.
        /// </summary>
        private IEnumerator TurnOffObject()
        {
            var position = transform.position;
            HiddenObjectParticle.instance.showStartParticle(position);
            animator.SetTrigger(Select);
            yield return Yielding.Get(Delay);
            gameObject.SetActive(false);
            HiddenObjectParticle.instance.showMovingParticle(position);
        }

        public void ShowItem()
        {
            animator.SetTrigger(Show);
        }

        private void OnMouseDown()
        {
            // Forwards the tap to the handler, which does the hit test itself.
            HiddenObjectItemHandler.instance.CheckTouchObjects(this);
        }
    }
}
