/*
 * Chooses Spine animation names and playback speed for a character from its movement handler's
 * touch state and the global game status. Start loads the mission asset, sets "idle", then
 * subscribes AnimationStatus to the handler's move-state event, so animations change only when
 * that state changes. Update eases the skeleton's timeScale toward targetAnimationSpeed and, when
 * manualMove is set, re-applies the manual animation every frame. Entries in animations are keyed
 * by mission, so which set plays depends on which missions are done.
 */
using System;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using Season1.MiniGames.Dresser.Script;
using Season2;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZalvaFen.Character
{
    public class Season2CharacterAnimation : MonoBehaviour
    {
        /// <summary>
        /// One set of animation names and speeds, used once the named mission is done.
        /// </summary>
        [Serializable]
        public class S2MissionOnAnimation
        {
            public Season2Missions.S2MissionName s2MissionName;
            [Space]
            [Spine.Unity.SpineAnimation]
            public string singleTouch;
            [Spine.Unity.SpineAnimation]
            public string doubleTouch;
            [Spine.Unity.SpineAnimation]
            public string idle;
            
            public float singleTouchSpeed = 1;
            public float doubleTouchSpeed = 1;
            public float idleSpeed = 1;
        }
        [SerializeField] 
        private string missionPath = "Mission/S2MissionItems";
        
        
        
        [SerializeField]
        private Spine.Unity.SkeletonAnimation characterAnimation;
        /// <summary>
        /// Must be on the same GameObject; Start subscribes to its OnMoveStateChange.
        /// </summary>
        private Season2IMovementHandler       movementHandler;
        private Season2Missions               missions;
        
        public Season season;
        public S2MissionOnAnimation[] animations;
        [Space]
        public bool manualMove;
        public string moveName;
        /// <summary>
        /// Searched by actionName against moveName; the matching entry's actionName is also the
        /// Spine animation name that gets played.
        /// </summary>
        public Season2Movement.ManualMovement[] manualAnimation;
        
        
        
        /// <summary>
        /// Set whenever a new target speed is chosen; cleared by Update once the speed is within
        /// 0.05 of the target.
        /// </summary>
        private bool changeAnimationSpeed;
        private float currentAnimationSpeed;
        private float targetAnimationSpeed;
        
        private void Start()
        {
            // The path must resolve to a Season2Missions asset under Resources, or the mission
            // lookups below fail.
            missions = Resources.Load<Season2Missions>(missionPath);
            movementHandler = GetComponent<Season2IMovementHandler>();
            ChangeCharacterAnimation("idle");
            movementHandler.OnMoveStateChange += AnimationStatus;
        }

        private void Update()
        {
            if (changeAnimationSpeed)
            {
                // Exponential ease: at 60 fps the factor is about 0.117, so going from 1 toward 2
                // gives about 1.117 after one frame. The value stops within 0.05 of the target and
                // is not snapped onto it.
                currentAnimationSpeed = Mathf.Lerp(currentAnimationSpeed, targetAnimationSpeed, Time.deltaTime * 7);
                SetAnimationSpeed(currentAnimationSpeed);
                if (Mathf.Abs(targetAnimationSpeed - currentAnimationSpeed) < 0.05f)
                {
                    changeAnimationSpeed = false;
                }
            }

            ShowAnimationManual();
        }
        
        
        
        private void AnimationStatus()
        {
            if (GameStatusData.Instance.StatusOfGame == GameStatus.InGame)
            {
                if(movementHandler.SingleTouch)
                    ChangeCharacterAnimation("walk");
                
                else if(movementHandler.DoubleTouch)
                    ChangeCharacterAnimation("run");
                
                else if (movementHandler.InIdle)
                {
                    ChangeCharacterAnimation("idle");
                    // Idle sets the speed directly instead of easing it.
                    SetAnimationSpeed(1);
                }
            }
            
            else if (GameStatusData.Instance.StatusOfGame == GameStatus.NewStatus)
            {
                if (!manualMove)
                {
                    // The loop does not stop at the first match, so when several entries have done
                    // missions the last of them in array order is the one left playing.
                    for (int i = 0; i < animations.Length; i++)
                    {
                        // The enum value cast to int indexes s2Mission, so the enum order must
                        // match the array order.
                        if (missions.s2Mission[(int) animations[i].s2MissionName].infoForMission.missionIsDone)
                        {
                            if (movementHandler.SingleTouch)
                            {
                                ChangeCharacterAnimation(animations[i].singleTouch);
                                targetAnimationSpeed    = animations[i].singleTouchSpeed;
                                changeAnimationSpeed = true;
                            }
                            else if (movementHandler.DoubleTouch)
                            {
                                ChangeCharacterAnimation(animations[i].doubleTouch);
                                targetAnimationSpeed    = animations[i].doubleTouchSpeed;
                                changeAnimationSpeed = true;
                            }
                            else if (movementHandler.InIdle)
                            {
                                ChangeCharacterAnimation(animations[i].idle);
                                targetAnimationSpeed    = animations[i].idleSpeed;
                                changeAnimationSpeed = true;
                            }
                        }
                    }
                }
            }
            else if (GameStatusData.Instance.StatusOfGame == GameStatus.InCutScene)
            {
                // In a cutscene the touch state is ignored and the idle animation of each done
                // mission is applied, the last one winning.
                for (int i = 0; i < animations.Length; i++)
                {
                    if (missions.s2Mission[(int) animations[i].s2MissionName].infoForMission.missionIsDone)
                    {
                        ChangeCharacterAnimation(animations[i].idle);
                        targetAnimationSpeed    = animations[i].idleSpeed;
                        changeAnimationSpeed = true;
                    }
                }
            }
        }

        private void ShowAnimationManual()
        {
            if (manualMove)
            {
                // Touching and the third case below act the same way: both play the entry matching
                // moveName, so only idle plays something else.
                if (movementHandler.SingleTouch || movementHandler.DoubleTouch)
                {
                    for (int i = 0; i < manualAnimation.Length; i++)
                    {
                        if (manualAnimation[i].actionName == moveName)
                        {
                            ChangeCharacterAnimation(manualAnimation[i].actionName);
                            targetAnimationSpeed = manualAnimation[i].speed;
                            changeAnimationSpeed = true;
                        }
                    }
                }
                else if (movementHandler.InIdle)
                {
                    ChangeCharacterAnimation("idle");
                    targetAnimationSpeed = 1;
                    changeAnimationSpeed = true;
                }
                else
                {
                    // Reached only when the handler reports no touch and no idle.
                    if(!movementHandler.SingleTouch && !movementHandler.DoubleTouch && !movementHandler.InIdle)
                    for (int i = 0; i < manualAnimation.Length; i++)
                    {
                        if (manualAnimation[i].actionName == moveName)
                        {
                            ChangeCharacterAnimation(manualAnimation[i].actionName);
                            targetAnimationSpeed = manualAnimation[i].speed;
                            changeAnimationSpeed = true;
                        }
                    }
                }
            }
        }
        private void ChangeCharacterAnimation(string animationName)
        {
            characterAnimation.AnimationName = animationName;
            // A zero delta applies the newly set animation to the skeleton at once without
            // advancing playback time.
            characterAnimation.Update(0);
        }

        private void SetAnimationSpeed(float speed)
        {
            characterAnimation.timeScale = speed;
        }
    }
}
