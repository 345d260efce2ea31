/*
 * Plays a randomly chosen dialogue timeline on the PlayableDirector. When a timeline stops, it
 * returns the game to InGame, releases the contact person through
 * ActionManager.ContactPersonBehave and can open the tablet's mission menu. The stopped handler is
 * attached while the component is enabled.
 */
using System.Collections;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Playables;

namespace ZalvaFen.ActionZone
{
    public class DialogController : MonoBehaviour
    {
        public PlayableDirector playableDirector;
        public PlayableAsset[ ] dialogueLists;
        ActionManager actionManager;

        [SerializeField]
        private bool showMissionOnTablet;

        [SerializeField]
        private AudioSource audioSource;

        [SerializeField]
        private MixerGroups mixerGroup;
        void OnEnable()
        {
            // Routes this dialogue audio through the mixer group chosen in the inspector.
            audioSource.outputAudioMixerGroup = SoundManagerData.Instance.InitMixerToSource(mixerGroup);
            actionManager = GetComponent<ActionManager>();
            playableDirector.stopped += OnPlayableDirectorStopped;
        }

        void OnDisable()
        {
            playableDirector.stopped -= OnPlayableDirectorStopped;
        }

        void Start()
        {
            actionManager = GetComponent<ActionManager>();
        }

        private void OnPlayableDirectorStopped(PlayableDirector aDirector)
        {
            // Ignores stop events that come from another director.
            if (this.playableDirector != aDirector)
                return;

            GameStatusData.Instance.responseGameStatus(GameStatus.InGame, 0.0f);
            actionManager.ContactPersonBehave();
            if (showMissionOnTablet)
                StartCoroutine(OpenMissionMenu());
        }

        public bool PlayDialogAnimation(bool assignMissionOnTablet)
        {
            // The int overload of Random.Range excludes the upper bound: with three assets the
            // index is 0, 1 or 2.
            int index = Random.Range(0, dialogueLists.Length);
            playableDirector.playableAsset = dialogueLists[ index ];
            playableDirector.Play();
            GameStatusData.Instance.responseGameStatus(GameStatus.InCutScene, 0.0f);

            if (actionManager.contactPerson != null)
                actionManager.contactPerson.HaveTalk = true;

            // Stored here and read when the timeline stops to decide on the mission menu.
            showMissionOnTablet = assignMissionOnTablet;
            return true;
        }

        /// <summary>
        /// Opens the tablet, then waits half a second before opening its mission menu.
        /// </summary>
        private static IEnumerator OpenMissionMenu()
        {
            GameManager.Instance.gameHud.tabletInteraction.OnClickInteraction();
            yield return Yielding.Get(0.5f);
            GameManager.Instance.gameHud.tabletMenu.OpenMissionMenu();
        }
    }
}
