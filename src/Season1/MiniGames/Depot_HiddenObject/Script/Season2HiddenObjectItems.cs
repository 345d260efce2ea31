/*
 * A season-two hidden item (twin of HiddenObjectItems). A tap reaches the item handler; once
 * found, the item bursts, plays its select animation, hides after a short delay and sends a
 * moving particle toward its icon. ShowItem plays the hint animation.
 */
using System.Collections;
using Season1.MiniGames.Depot_HiddenObject.Script;
using ZalvaFen.Managers;
using UnityEngine;

namespace Assets.Season2.MiniGames.ForgingDepot.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Season2HiddenObjectItems : MonoBehaviour
    {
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

        private IEnumerator TurnOffObject()
        {
            var position = transform.position;
            Season2HiddenObjectParticle.Instance.ShowStartParticle(position);
            animator.SetTrigger(Select);
            yield return Yielding.Get(Delay);
            gameObject.SetActive(false);
            Season2HiddenObjectParticle.Instance.ShowMovingParticle(position, itemIndex);
        }

        public void ShowItem()
        {
            animator.SetTrigger(Show);
        }

        private void OnMouseDown()
        {
            Season2HiddenObjectItemHandler.Instance.CheckTouchObjects(this);
        }
    }
}
