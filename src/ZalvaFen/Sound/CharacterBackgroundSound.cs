/*
 * On start, plays the background sound of every entry whose mission is assigned but not done. The
 * mission list is loaded from Resources and matched to entries by mission name.
 */
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Sound
{
    public class CharacterBackgroundSound : MonoBehaviour
    {
        
        private MissionAndItems.Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        [SerializeField] private BackgroundSound[] backgroundSounds;
        
        
        // Start is called before the first frame update
        void Start()
        {
            missionsSource=Resources.Load<MissionAndItems.Missions>(MissionPath);
            PlaySoundsOnMission();
        }

        private void PlaySoundsOnMission()
        {
            // Every pair is checked, so an entry plays once per matching mission record. The
            // backward loops request later entries first.
            for (int i = backgroundSounds.Length - 1; i >= 0; i--)
            {
                for (int j = missionsSource.mission.Length - 1; j >= 0; j--)
                {
                    if (backgroundSounds[i].assignedMission == missionsSource.mission[j].infoForMission.nameOfMission &&
                        missionsSource.mission[j].infoForMission.missionAssigned &&
                        !missionsSource.mission[j].infoForMission.missionIsDone)
                    {
                        PlayBackgroundSound(backgroundSounds[i]);
                        print("test");
                    }
                }
            }
        }

        private static void PlayBackgroundSound(BackgroundSound sound)
        {
            SoundManagerData.Instance.PlayCharacterBg(sound.characterAudioAssets,sound.delayTime);
        }
    }

    [System.Serializable]
    public class BackgroundSound
    {
        public MissionAndItems.Missions.MissionName assignedMission;
        public AudioData characterAudioAssets;
        /// <summary>
        /// Passed to PlayCharacterBg along with the audio.
        /// </summary>
        public float delayTime;
    }
}
