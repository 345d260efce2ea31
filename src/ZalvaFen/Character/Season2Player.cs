/*
 * Touch runs on Season2Targeting's OnTargetChange, and each Update slides x toward the target at
 * walk or run speed. SetState raises OnMoveStateChange and OnAnimationChange only on a real state
 * change. SingleTouch, DoubleTouch and InIdle mirror "walk", "run" and "idle". EndMove, SetTarget
 * and ChangePlayerDirection let other scripts stop or steer the player.
 */
using System;
using Assets.ZalvaFen.Character;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Character
{
    /// <summary>
    /// Season 2 main character: walks along x toward targeting.Target after a single touch, runs after
    /// a double touch, faces where it goes and tells its movement state ("walk", "run", "idle").
    /// </summary>
    public class Season2Player : MonoBehaviour, Season2IMovementHandler, Season2ICharacterStatus
    {
        public static Season2Player Instance { get; private set; }

        public event Action OnMoveStateChange;
        public event Action<string> OnAnimationChange;

        [SerializeField] private Season2CharacterEyeController characterEyeController;
        [SerializeField] private float walkSpeed = 2f;
        [SerializeField] private float runSpeed = 4f;
        [SerializeField] private float doubleTouchTime = 0.3f;

        [HideInInspector] public Season2Targeting targeting;

        /// <summary>
        /// The -1 start makes a first press at time t give t + 1, at least 1 second, so the first
        /// touch always walks.
        /// </summary>
        private float lastTouchTime = -1f;
        private bool run;
        private string state;

        public Season2CharacterEyeController CharacterEyeController => characterEyeController;
        /// <summary>
        /// Public setter, so other scripts can flag that the player must reposition before acting.
        /// </summary>
        public bool ChangePositionToAct { get; set; }
        public bool SingleTouch { get; private set; }
        public bool DoubleTouch { get; private set; }
        public bool InIdle { get; private set; }

        private void Awake()
        {
            Instance = this;
            targeting = GetComponent<Season2Targeting>();
            targeting.OnTargetChange += Touch;
        }

        private void Start()
        {
            // Starting the target at the current position means the first Update sees no gap and
            // reports idle.
            targeting.Target = transform.position;
        }

        private void Update()
        {
            Vector3 position = transform.position;
            // MoveTowards lands exactly on the target once it is within one step, so exact
            // comparison stops the movement.
            if (position.x != targeting.Target.x)
            {
                targeting.ChangeDirection(targeting.Target);
                // y and z stay as they are. Example: at run speed 4 and deltaTime 0.02 the step is
                // 0.08 units.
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
            // A target change with no press in this frame leaves run and lastTouchTime as they
            // were.
            if (!Input.GetMouseButtonDown(0)) return;
            // Example: presses 0.25 seconds apart run (0.25 < 0.3); presses 0.5 seconds apart
            // walk.
            run = Time.time - lastTouchTime < doubleTouchTime;
            lastTouchTime = Time.time;
        }

        private void SetState(string newState)
        {
            // Without this guard, both events would fire every frame while the state is unchanged.
            if (state == newState) return;
            state = newState;
            SingleTouch = state == "walk";
            DoubleTouch = state == "run";
            InIdle = state == "idle";
            OnMoveStateChange?.Invoke();
            OnAnimationChange?.Invoke(state);
        }

        public void EndMove()
        {
            // Matching target to position halts Update's movement, and the direct SetState reports
            // idle right away.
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
