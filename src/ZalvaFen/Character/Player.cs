/*
 * Movement runs through the Targeting component: Touch listens to its OnTargetChange, and Update
 * moves x toward the target. SetState raises both events only when the state name really changes.
 * EndMove stops the player in place, while SetTarget and ChangePlayerDirection let other scripts
 * steer it.
 */
using System;
using UnityEngine;
using ZalvaFen.Character.Interfaces;

namespace ZalvaFen.Character
{
    /// <summary>
    /// Season 1 main character: walks along x toward targeting.Target, runs after a double touch,
    /// faces where it goes and tells its movement state ("walk", "run", "idle") to its listeners.
    /// </summary>
    public class Player : MonoBehaviour, IMovementHandler, ICharacterStatus
    {
        public static Player Instance { get; private set; }

        public event Action OnMoveStateChange;
        public event Action<string> OnStateChange;

        [SerializeField]
        private CharacterEyeController characterEyeController;

        [SerializeField]
        private float walkSpeed = 2f;

        [SerializeField]
        private float runSpeed = 4f;

        [SerializeField]
        private float doubleTouchTime = 0.3f;

        [HideInInspector]
        public Targeting targeting;

        /// <summary>
        /// Starts at -1, so a first press at time t gives t + 1, at least 1 second, and the player
        /// walks.
        /// </summary>
        private float lastTouchTime = -1f;
        private bool run;
        private string state;

        public CharacterEyeController CharacterEyeController
        {
            get { return characterEyeController; }
        }

        public bool ChangePositionOnDialog { get; set; }
        public bool IsWalking { get; private set; }
        public bool IsRunning { get; private set; }
        public bool InIdle { get; private set; }

        void Awake()
        {
            Instance = this;
            targeting = GetComponent<Targeting>();
            targeting.OnTargetChange += Touch;
        }

        void Start()
        {
            // The target starts at the player's own position, so the first Update finds no gap and
            // settles in idle.
            targeting.Target = transform.position;
        }

        void Update()
        {
            Vector3 position = transform.position;
            // Exact float comparison is enough, because MoveTowards returns the target itself once
            // it is within one step.
            if (position.x != targeting.Target.x)
            {
                targeting.ChangeDirection(targeting.Target);
                // Only x moves. Example: walking at speed 2 with deltaTime 0.02 covers 0.04 units
                // per frame.
                position.x = Mathf.MoveTowards(position.x, targeting.Target.x, (run ? runSpeed : walkSpeed) * Time.deltaTime);
                transform.position = position;
                SetState(run ? "run" : "walk");
            }
            else
            {
                SetState("idle");
            }
        }

        private void Touch()
        {
            // Only a target change that arrives in the same frame as a fresh mouse press updates
            // run and the touch timer.
            if (!Input.GetMouseButtonDown(0))
                return;

            // Example: presses at 5.0 and 5.2 seconds give 0.2 < 0.3, so the player runs; a next
            // press at 5.6 gives 0.4 and it walks again.
            run = Time.time - lastTouchTime < doubleTouchTime;
            lastTouchTime = Time.time;
        }

        private void SetState(string newState)
        {
            // Keeps both events to real transitions instead of firing every frame.
            if (state == newState)
                return;

            state = newState;
            IsWalking = state == "walk";
            IsRunning = state == "run";
            InIdle = state == "idle";
            OnMoveStateChange?.Invoke();
            OnStateChange?.Invoke(state);
        }

        public void EndMove()
        {
            // Makes the target equal the position, so Update finds nothing to move. SetState here
            // fires the events at once, without waiting a frame.
            targeting.Target = transform.position;
            run = false;
            SetState("idle");
        }

        public void SetTarget(Transform target)
        {
            targeting.Target = target.position;
        }

        public void ChangePlayerDirection(Transform target)
        {
            targeting.ChangeDirection(target.position);
        }
    }
}
