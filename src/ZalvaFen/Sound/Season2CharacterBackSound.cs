/*
 * Plays character background sounds for season two missions that are assigned but not done. Start
 * loads the mission asset from missionPath in Resources. It then checks each configured entry
 * against every mission record by name and asks the sound manager to play each match.
 */
using System;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Sound
{
    public class Season2CharacterBackSound : MonoBehaviour
    {
        /// <summary>
        /// This is serialized, so the value set in the Inspector replaces this default.
        /// </summary>
        [SerializeField] private string missionPath = "Mission/S2MissionItems";
        [SerializeField] private Season season;
        private Season2Missions missionsSource;
        [SerializeField] private S2BackgroundSound[] backgroundSounds;
        
        
        // Start is called before the first frame update
        void Start()
        {
            missionsSource=Resources.Load<Season2Missions>(missionPath);
            PlaySoundsOnMission();
        }

        private void PlaySoundsOnMission()
        {
            // An entry plays once per matching record, and the backward loops request later
            // entries first.
            for (int i = backgroundSounds.Length - 1; i >= 0; i--)
            {
                for (int j = missionsSource.s2Mission.Length - 1; j >= 0; j--)
                {
                    if (backgroundSounds[i].assignedS2Mission == missionsSource.s2Mission[j].infoForMission.s2MissionName &&
                        missionsSource.s2Mission[j].infoForMission.missionAssigned &&
                        !missionsSource.s2Mission[j].infoForMission.missionIsDone)
                    {
                        PlayBackgroundSound(backgroundSounds[i]);
                    }
                }
            }
        }

        private static void PlayBackgroundSound(S2BackgroundSound sound)
        {
            SoundManagerData.Instance.PlayCharacterBg(sound.characterAudioAssets,sound.delayTime);
        }
    }

    [Serializable]
    public class S2BackgroundSound
    {
        public Season2Missions.S2MissionName assignedS2Mission;
        public AudioData characterAudioAssets;
        /// <summary>
        /// The delay passed to PlayCharacterBg with the audio.
        /// </summary>
        public float delayTime;
    }
}
