/*
 * Keeps a racer's lane index between 0 and 3 and eases its vertical position toward that lane.
 * GoUp and GoDown only change LineIndex. Dodge reads the target y from BicycleLevelManager.lines
 * and lerps the local position toward it, then updates the sprite sorting.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public class BicycleDoge : MonoBehaviour, IChangePosition
    {
        [SerializeField] private float dodgeSpeed;
        [SerializeField] private int lineIndex;
        [SerializeField] private Racer bicycle;
        [SerializeField] private int indexForLayout;

        private ISpeed iSpeed;

        public Transform Character { get; }
        public float DogeSpeed { get; private set; }
        public int LineIndex { get; private set; }

        private BicycleLevelManager bicycleLevelManager;

        private IRacerAnimation racerAnimation;

        private void Start()
        {
            iSpeed = GetComponent<ISpeed>();
            racerAnimation = GetComponent<IRacerAnimation>();
            DogeSpeed = dodgeSpeed;
            LineIndex = lineIndex;
        }

        private float newPos;
        private Vector3 localPosition;

        public void Dodge()
        {
            // The target is the local y of the lane transform, so the lanes and this racer should
            // share a parent space.
            newPos = BicycleLevelManager.Instance.lines[LineIndex].localPosition.y;
            localPosition = transform.localPosition;
            // The two-argument Vector3 constructor sets z to 0. The lerp step is deltaTime ×
            // DogeSpeed; for example, from y 0 toward 2 with a speed of 5 and a deltaTime of 0.02,
            // y moves by 0.2.
            localPosition = Vector3.Lerp(localPosition, new Vector3(localPosition.x, newPos),
                Time.deltaTime * DogeSpeed);
            transform.localPosition = localPosition;

            racerAnimation.ChangeSortingLayer(LineIndex + indexForLayout);
        }

        public void GoUp()
        {
            // GoUp lowers the index and GoDown raises it, and each stops at its bound.
            if (LineIndex > 0)
                LineIndex--;
        }

        public void GoDown()
        {
            if (LineIndex < 3)
                LineIndex++;
        }
    }
}
