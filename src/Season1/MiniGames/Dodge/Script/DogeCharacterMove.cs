/*
 * Moves the character left at a set speed once StartGame is true. It stops the character for good
 * when its own heart count, fed by HealthHandler, drops below one.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class DogeCharacterMove : MonoBehaviour, IDodge, ISpeed
    {
        public bool StartGame { get; set; }
        [SerializeField] private float speed;
        [SerializeField] private Transform character;
        private bool stop;

        /// <summary>
        /// Starts at three and changes by each value sent through healthAction.
        /// </summary>
        private int heartCount = 3;


        private void Start() => HealthHandler.Instance.healthAction += StopMoving;

        /// <summary>
        /// With deltas of −1, the third hit brings the count to 0, which zeroes speed and sets
        /// stop.
        /// </summary>
        private void StopMoving(int heart)
        {
            heartCount += heart;
            if (heartCount < 1)
            {
                speed = 0;
                stop = true;
            }
        }

        public void ChangeSpeed(float newSpeed)
        {
            // Once stopped, speed changes from the level manager are ignored, so the character
            // stays still.
            if (stop)
                return;
            speed = newSpeed;
        }

        private void Update()
        {
            if (StartGame)
                CharacterMovement();
        }

        private void CharacterMovement()
        {
            character.position += Time.deltaTime * speed * Vector3.left;
        }
    }
}
