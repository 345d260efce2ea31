/*
 * Shows heart loss for the dodge run. It keeps its own count from HealthHandler's healthAction. On
 * each drop to 2, 1 or 0 it plays a hit sound, vibrates and plays the lost animation on the heart
 * that goes. At 0 it also plays the fall animation, stops music and shows the lose popup.
 */
using System.Collections;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using Spine.Unity;
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class HealthBar : MonoBehaviour {
        /// <summary>
        /// Starts at three and changes by each value sent through healthAction.
        /// </summary>
        private int heartCount = 3;
        public UiHeart[] fullHeartsUi;

        [SerializeField] private SkeletonAnimation characterAnimation;
        [SerializeField] private AudioData[] hitAudioData;
        [SerializeField] private AudioData loseAudioData;
        [SerializeField] private Animator fadeAnimator;
        private Missions missions;
        private const string MissionsPath = "Mission/MissionItems";
        private static readonly int Fade = Animator.StringToHash("Fade");

        [Space]
        [SerializeField] private Missions.MissionName endOfSeasonMission;

        private void Start()
        {
            HealthHandler.Instance.healthAction +=  SetHealth;
            missions = Resources.Load<Missions>(MissionsPath);
        }
    
        private void SetHealth(int heart)
        {
            heartCount += heart;

            // Only 2, 1 and 0 do anything; any other count, including below zero, leaves the UI as
            // it is.
            switch (heartCount)
            {
                // Example: from 3, a −1 gives 2, so the third heart's animator is the only one
                // enabled and its Lost flag is set. hitAudioData and fullHeartsUi need three
                // entries each.
                case 2:
                    SoundManagerData.Instance.PlayFx(hitAudioData[0]);
                    fullHeartsUi[0].animator.enabled = false;
                    fullHeartsUi[1].animator.enabled = false;
                    fullHeartsUi[2].animator.enabled = true;
                    fullHeartsUi[2].PlayAnimation(true);
                    Handheld.Vibrate();
                    break;
                case 1:
                    SoundManagerData.Instance.PlayFx(hitAudioData[1]);
                    fullHeartsUi[0].animator.enabled = false;
                    fullHeartsUi[1].animator.enabled = true;
                    fullHeartsUi[1].PlayAnimation(true);
                    fullHeartsUi[2].animator.enabled = false;
                    Handheld.Vibrate();
                    break;
                case 0:
                    SoundManagerData.Instance.PlayFx(hitAudioData[2]);
                    fullHeartsUi[0].animator.enabled = true;
                    fullHeartsUi[0].PlayAnimation(true);
                    fullHeartsUi[1].animator.enabled = false;
                    fullHeartsUi[2].animator.enabled = false;
                    Handheld.Vibrate();
                    StartCoroutine(LoseGame());
                    break;
            }
        }

        /// <summary>
        /// Plays the fall animation once rather than looping and stops music. After the
        /// Yielding.Get(1) wait it asks for the lose popup.
        /// </summary>
        private IEnumerator LoseGame()
        {
            characterAnimation.loop = false;
            characterAnimation.AnimationName = "walk_enter_fall";
            SoundManagerData.Instance.StopMusic();
           yield return Yielding.Get(1);
           GameStatusData.Instance.responseGameStatus(GameStatus.LoosPopup);
        }
    }
}
