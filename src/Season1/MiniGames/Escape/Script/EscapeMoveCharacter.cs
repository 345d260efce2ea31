/*
 * Drives a character walking into the wind toward a target. Each frame it moves toward targetPos
 * at a signed speed. Wind terms keep changing the speed and the animation speed: firstPower before
 * local x 2, secondPower from there on. Each tap through MoveToward adds a one-frame boost. If the
 * character is pushed back to or behind firstPos, it plays a fall animation and stops, and the
 * next tap starts a stand-up coroutine. Getting within about 0.7 units of the target triggers one
 * scene change.
 */
using System.Collections;
using ZalvaFen.Managers;
using Spine.Unity;
using UnityEngine;
namespace Season1.MiniGames.Escape.Script
{
    public class EscapeMoveCharacter : MonoBehaviour
    {
        [SerializeField] private Transform firstPos;
        [SerializeField] private Transform  targetPos;
        [SerializeField] private GameObject character;
        [SerializeField] private SkeletonAnimation characterAnimation;
        [SerializeField] private AnimationCurve speedDownCurve;
        private bool characterFell;
        private bool standUp;
        private bool isGetBird;
        [Header("Wind Power")]
        [SerializeField] private float firstPower;
        [SerializeField] private float secondPower;
        /// <summary>
        /// The Range attribute only limits the inspector; Update clamps the runtime value to
        /// -1.2..1.
        /// </summary>
        [Range(-2f,1f)]
        [SerializeField] private float speed;
        [Range(0.4f,1f)]
        [SerializeField] private float animationSpeed;
        /// <summary>
        /// Tap boost used before local x 2; minTapPower is used from local x 2 onward.
        /// </summary>
        [SerializeField] private float maxTapPower;
        [SerializeField] private float minTapPower;
        /// <summary>
        /// Added once to both speed and animation speed on the frame a tap is handled; it is
        /// reassigned every frame from the position.
        /// </summary>
        private float currentPower;
        private const string WalkInWind = "walk_Wind";
        private const string FallingDown = "walk_enter_fall";
        private const string RiseUp = "walk_exit_fall";
        private bool changeScene;
        private bool moveToward;
        private void Update()
        {
            // Clamping comes first, so each frame starts in range, but the additions below can
            // push the values past it until the next frame.
            speed = Mathf.Clamp(speed, -1.2f, 1f);
            animationSpeed = Mathf.Clamp(animationSpeed, 0.4f, 1f);
            if (!isGetBird)
            {
                // A negative speed makes MoveTowards step away from the target, which is how the
                // wind pushes the character back.
                character.transform.position = Vector3.MoveTowards(character.transform.position, targetPos.transform.position, Time.deltaTime * speed);
                if (!characterFell)
                {
                    // Reaching or passing firstPos on x counts as a fall, which the else branch
                    // handles.
                    if (character.transform.position.x > firstPos.transform.position.x)
                    {
                        if (moveToward)
                        {
                            speed += currentPower;
                            animationSpeed += currentPower;
                        }
                        if (character.transform.localPosition.x < 2)
                        {
                            currentPower = maxTapPower;
                            // Above 0.5, the wind term is scaled by the curve value at 1; for
                            // example, a curve value of 0.5 halves it. Otherwise it applies
                            // unscaled.
                            if (speed > 0.5)
                            {
                                speed += firstPower * speedDownCurve.Evaluate(1) *Time.deltaTime;
                                animationSpeed += firstPower * speedDownCurve.Evaluate(1) * Time.deltaTime;
                                
                            }
                            else
                            {
                                speed += firstPower * Time.deltaTime;
                                animationSpeed += firstPower * Time.deltaTime;
                            }
                        }
                        if (character.transform.localPosition.x >= 2)
                        {
                            currentPower = minTapPower;
                            // Below -1, the curve value at 1 scales the second wind term in the
                            // same way.
                            if (speed < -1)
                            {
                                speed += secondPower * speedDownCurve.Evaluate(1) * Time.deltaTime;
                                animationSpeed += secondPower * speedDownCurve.Evaluate(1) * Time.deltaTime;
                            }
                            else
                            {
                                speed += secondPower * Time.deltaTime;
                                animationSpeed += secondPower * Time.deltaTime;
                            }
                        }
                        // sqrMagnitude below 0.5 means a distance under about 0.707 units.
                        if ((character.transform.position - targetPos.position).sqrMagnitude < 0.5f)
                        {
                            isGetBird = true;
                        }
                        // Animation playback follows the same wind and tap changes as speed, and
                        // it is clamped to 0.4..1 each frame.
                        characterAnimation.timeScale = animationSpeed;
                    }
                    else if (!standUp)
                    {
                        characterFell = true;
                        standUp = true;
                        characterAnimation.loop = false;
                        characterAnimation.AnimationName = FallingDown;
                        characterAnimation.timeScale = 1;
                        // Speed 0 halts movement until the stand-up coroutine sets it to 0.3.
                        speed = 0f;
                    }
                }
                else
                {
                    if (moveToward)
                    {
                        // Each tap while fallen starts a coroutine; characterFell stays true for
                        // 0.8 s after the first one starts.
                        StartCoroutine(StandingTimer());
                    }
                }
            }
            else
            {
                // Makes GoNextScene be requested only once.
                if (changeScene)
                {
                    return;
                }
                EscapeLevelManager.instance.GoNextScene();
                changeScene = true;     
            }
            // Clearing the flag at the end of the frame limits each tap to one frame of effect.
            if (moveToward)
            {
                moveToward = false;
            }
        }
        private IEnumerator StandingTimer()
        {
            // Looping is still off from the fall, so the rise-up plays once.
            characterAnimation.AnimationName = RiseUp;
            speed = 0.3f;
            yield return Yielding.Get(0.8f);
            characterAnimation.loop = true;
            characterAnimation.AnimationName = WalkInWind;
            characterFell = false;
            // standUp stays set for 5 s more, 5.8 s in total after the coroutine starts.
            yield return Yielding.Get(5);
            standUp = false;
        }
        public void MoveToward()
        {
            // Several taps within one frame count as one.
            if (!moveToward)
            {
                moveToward = true;
            }
        }
    }
}
