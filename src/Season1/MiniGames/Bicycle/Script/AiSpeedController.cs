/*
 * Drives an AI racer's forward speed and movement along world x. Start caches the animation and
 * sound components, subscribes to the level manager's startGame event, draws the boost timers, and
 * loads the speed limits for the current difficulty. Each Move call chooses one branch in priority
 * order: forward boost, then back boost, then plain riding. It adjusts CurrentSpeed, clamps it and
 * translates the character. The IsBoost and IsMoveAgain flags are set from outside through ISpeed,
 * for example by AiTriggerReactionHandler, and the boost branches clear their own flag when their
 * timer runs out.
 */
using System;
using ZalvaFen.Managers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Season1.MiniGames.Bicycle.Script
{
    public class AiSpeedController : MonoBehaviour, ISpeed
    {
        [SerializeField] private SpeedData speedData;
        [SerializeField] private Transform character;
        public Transform Character { get; private set; }
        public float MinSpeed { get; private set; }
        public float MaxSpeed { get; private set; }
        public float BoostSpeed { get; set; }
        public float ReduceSpeed { get; private set; }
        public float CurrentSpeed { get; private set; }

        [SerializeField] private float minTimeToBoost = 5f;

        [SerializeField] private float maxTimeToBoost = 20f;

        private float currentSpeedUpTimer;
        /// <summary>
        /// Seconds left in the current forward boost. It is redrawn with the integer Random.Range
        /// overload, so it holds a whole number from 5 to 9.
        /// </summary>
        private float boostFrontTimer;
        /// <summary>
        /// Seconds left in the current slowdown. It is reset to 2 each time a slowdown ends.
        /// </summary>
        private float boostBackTimer = 2f;

        public bool IsMoveAgain { get; set; }
        public bool IsBoostForward { get; set; }
        public bool IsBoostBack { get; set; }

        private IRacerAnimation racerAnimation;
        private IRacerSound racerSound;

        /// <summary>
        /// Distance for this frame along x. For example, a speed of 3 with a deltaTime of 0.02
        /// gives 0.06 units.
        /// </summary>
        private Vector3 ForwardPos => new Vector3(CurrentSpeed * Time.deltaTime, 0f, 0f);

        private void Start()
        {
            racerAnimation = GetComponent<IRacerAnimation>();
            racerSound = GetComponent<IRacerSound>();

            var bicycleLevelManager = BicycleLevelManager.Instance;
            // GetGameStatus runs whenever the level manager raises startGame, and it acts only on
            // false.
            bicycleLevelManager.startGame += GetGameStatus;

            Character = character;

            currentSpeedUpTimer = Random.Range(minTimeToBoost, maxTimeToBoost);

            boostFrontTimer = Random.Range(5, 10);

            SpeedSetByDifficulty();
        }

        public void SpeedSetByDifficulty()
        {
            // Indices 0, 1 and 2 of the SpeedData arrays map to Easy, Normal and Hard. A
            // difficulty with no case leaves all three speeds at 0, which makes the clamp in Move
            // pin CurrentSpeed to 0.
            switch (GameStatusData.Instance.GameDifficulty)
            {
                case DifficultyOfGame.Easy:
                    MinSpeed = speedData.minSpeed[0];
                    MaxSpeed = speedData.maxSpeed[0];
                    ReduceSpeed = speedData.reduceSpeed[0];
                    break;
                case DifficultyOfGame.Normal:
                    MinSpeed = speedData.minSpeed[1];
                    MaxSpeed = speedData.maxSpeed[1];
                    ReduceSpeed = speedData.reduceSpeed[1];
                    break;
                case DifficultyOfGame.Hard:
                    MinSpeed = speedData.minSpeed[2];
                    MaxSpeed = speedData.maxSpeed[2];
                    ReduceSpeed = speedData.reduceSpeed[2];
                    break;
            }
        }

        public void Move()
        {
            //When the race starts control the wait status.
            racerSound.Wait = false;
            //Boost speed to move forward
            if (IsBoostForward)
            {
                // The timer only counts down while the flag stays set. On the frame it drops below
                // zero, speed is left unchanged, the timer is redrawn and the boost ends.
                boostFrontTimer -= Time.deltaTime;

                // Lerp with a deltaTime factor eases toward MaxSpeed. For example, from 2 toward 6
                // with a deltaTime of 0.02, the speed becomes 2 + 4 × 0.02 = 2.08.
                if (boostFrontTimer >= 0f)
                {
                    //Smooth transition between speeds
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, MaxSpeed, Time.deltaTime);
                    
                }
                else
                {
                    boostFrontTimer = Random.Range(5, 10);
                    IsBoostForward = false;
                }

                // The state flag is checked so that AnimationAction and SoundAction fire once on
                // entering the fast state, not on every call.
                if (racerAnimation.FastRidding == false)
                {
                    racerAnimation.Ridding = false;
                    racerAnimation.FastRidding = true;
                    racerAnimation.Idle = false;

                    racerAnimation.AnimationAction();

                    racerSound.Ridding = false;
                    racerSound.FastRidding = true;
                    racerSound.Idle = false;
                    
                    racerSound.SoundAction();
                }
                
            }
            //Decrease speed when different speed is detected
            else if (IsBoostBack)
            {
                // Same countdown scheme as the forward boost, but the speed eases toward
                // ReduceSpeed for 2 seconds.
                boostBackTimer -= Time.deltaTime;

                if (boostBackTimer >= 0f)
                {
                    //Smooth transition between speeds
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, ReduceSpeed, Time.deltaTime);
                    
                }
                else
                {
                    boostBackTimer = 2f;
                    IsBoostBack = false;
                }

                // Switches to the idle animation and sound only once per slowdown.
                if (racerAnimation.Idle == false)
                {
                    racerAnimation.Ridding = false;
                    racerAnimation.FastRidding = false;
                    racerAnimation.Idle = true;

                    racerAnimation.AnimationAction();

                    racerSound.Ridding = false;
                    racerSound.FastRidding = false;
                    racerSound.Idle = true;
                    
                    racerSound.SoundAction();
                }
            }
            //Move when it is on the new position
            else if (IsMoveAgain)
            {
                // Speed drops by 0.5 units per second; over one second of frames that is 0.5 in
                // total. The clamp below stops it at MinSpeed.
                CurrentSpeed -= .5f * Time.deltaTime;
                if (racerAnimation.Ridding == false)
                {
                    racerAnimation.Ridding = true;
                    racerAnimation.FastRidding = false;
                    racerAnimation.Idle = false;

                    racerAnimation.AnimationAction();

                    racerSound.Ridding = true;
                    racerSound.FastRidding = false;
                    racerSound.Idle = false;
                    
                    racerSound.SoundAction();
                }
            }
            else
            {
                // Same behaviour as the IsMoveAgain branch, so clearing IsMoveAgain alone does not
                // change movement.
                CurrentSpeed -= .5f * Time.deltaTime;
                if (racerAnimation.Ridding == false)
                {
                    racerAnimation.Ridding = true;
                    racerAnimation.FastRidding = false;
                    racerAnimation.Idle = false;

                    racerAnimation.AnimationAction();

                    racerSound.Ridding = true;
                    racerSound.FastRidding = false;
                    racerSound.Idle = false;
                    
                    racerSound.SoundAction();
                }
            }

            // Runs after every branch, so a ReduceSpeed below MinSpeed is lifted back up to
            // MinSpeed.
            CurrentSpeed = Mathf.Clamp(CurrentSpeed, MinSpeed, MaxSpeed);
            // World space, so the racer moves along global x whatever its rotation.
            character.Translate(ForwardPos, Space.World);
        }

        private void GetGameStatus(bool gameStarted)
        {
            if (gameStarted == false)
            {
                // Puts the sound into the waiting state before the race begins. The next Move call
                // sets Wait back to false.
                racerSound.Wait = true;
                racerSound.SoundAction();
            }
        }
    }
}
