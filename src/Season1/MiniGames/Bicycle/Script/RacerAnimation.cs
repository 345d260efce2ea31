/*
 * A racer's animation: the Ridding, FastRidding, Idle and Wait flags go to the animator's bools
 * when AnimationAction runs, and the lane's sorting order goes to the racer's renderers.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Bicycle.Script
{
    public class RacerAnimation : MonoBehaviour, IRacerAnimation
    {
        [SerializeField] private Animator animator;
        [SerializeField] private Renderer[] renderers;

        /// <summary>
        /// Computed once per class, so SetBool does not hash the parameter names on every call.
        /// </summary>
        private static readonly int RiddingHash = Animator.StringToHash("Ridding");
        private static readonly int FastRiddingHash = Animator.StringToHash("FastRidding");
        private static readonly int IdleHash = Animator.StringToHash("Idle");
        private static readonly int WaitHash = Animator.StringToHash("Wait");

        /// <summary>
        /// These four flags change nothing by themselves; the animator sees them only when
        /// AnimationAction runs.
        /// </summary>
        public bool Ridding { get; set; }
        public bool FastRidding { get; set; }
        public bool Idle { get; set; }
        public bool Wait { get; set; }
        public UnityAction AnimationAction { get; set; }

        private void Awake()
        {
            // Callers set the flags and then invoke AnimationAction; it starts as
            // SetRacerAnimation and can be reassigned.
            AnimationAction = SetRacerAnimation;
        }

        public void SetRacerAnimation()
        {
            animator.SetBool(RiddingHash, Ridding);
            animator.SetBool(FastRiddingHash, FastRidding);
            animator.SetBool(IdleHash, Idle);
            animator.SetBool(WaitHash, Wait);
        }

        /// <summary>
        /// This sets sortingOrder, not the sorting layer: every renderer gets the same order, and a
        /// higher order draws on top within its layer.
        /// </summary>
        public void ChangeSortingLayer(int layerIndex)
        {
            for (var i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingOrder = layerIndex;
            }
        }
    }
}
