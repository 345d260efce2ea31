/*
 * Serializable description of one yes/no popup. It holds the question and, for each choice, the
 * scene to load, a camera status, audio, a load delay and the items to remove. Reset returns every
 * field to null, zero or false.
 */
using ZalvaFen.GameCamera;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using ZalvaFen.Managers;

namespace ZalvaFen.Hud
{
    [System.Serializable]
    public class OptionPopupData
    {
        public string questionText;
        public SceneToLoad yesChoice;
        public CameraStatus cameraStatusForYesChoice;
        [Space]
        public AudioData yesAudioData;
        /// <summary>
        /// OptionMenuPopup passes this delay to LoadNextScene after the choice's audio time has
        /// elapsed.
        /// </summary>
        public float yesChoiceDelayTimeToLoad;
        public bool removeItemOnClickForYes;

        /// <summary>
        /// OptionMenuPopup removes these items only when removeItemOnClickForYes is true.
        /// </summary>
        public Missions.NameItem[] itemNamesForYes;
        [Space(16f)]

        public SceneToLoad noChoice;
        public CameraStatus cameraStatusForNoChoice;
        [Space]
        public AudioData noAudioData;
        public float noChoiceDelayTimeToLoad;
        public bool removeItemOnClickForNo;
        public Missions.NameItem[] itemNamesForNo;

        /// <summary>
        /// Reset sets the choices and camera statuses to null, so they need new values before a
        /// button handler reads them.
        /// </summary>
        public void Reset()
        {
            questionText = null;
            yesChoice = null;
            cameraStatusForYesChoice = null;
            yesAudioData = null;
            yesChoiceDelayTimeToLoad = 0f;
            removeItemOnClickForYes = false;
            itemNamesForYes = null;

            noChoice = null;
            cameraStatusForNoChoice = null;
            noAudioData = null;
            noChoiceDelayTimeToLoad = 0f;
            removeItemOnClickForNo = false;
            itemNamesForNo = null;
        }
    }
}
