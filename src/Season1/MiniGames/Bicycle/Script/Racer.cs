/*
 * One racer of the bicycle race, on the racer's root object (tagged "Racer"). Distance is what is
 * left to the end line, so sorting by it puts the leader first. Ride moves the racer forward and
 * toward its lane, and shows its progress on the ranking bar.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public class Racer : MonoBehaviour
    {
        public int racerIndex;
        [SerializeField] private Transform endLine;
        [SerializeField] private BicycleEmoji emoji;

        private ISpeed speed;
        private IChangePosition changePosition;
        private float startX;

        public int RankingIndex { get; set; }
        public Vector3 Distance => endLine.position - transform.position;

        private void Start()
        {
            speed = GetComponent<ISpeed>();
            changePosition = GetComponent<IChangePosition>();
            startX = transform.position.x;
        }

        public void Ride()
        {
            speed.Move();
            changePosition.Dodge();
            emoji.ChangeEmoji(racerIndex, (transform.position.x - startX) / (endLine.position.x - startX));
        }
    }
}
