/*
 * Plays a dialog timeline on a PlayableDirector, chosen at random from dialogueLists, and hooks
 * the director's played and stopped events. Each of three optional UnityEvents (on enable, on
 * play, after stop) fires at once when its delay is zero or less, and otherwise from a coroutine.
 * The load event runs only while the configured mission is not done. When the timeline stops, the
 * handler sets gameStatusOnEnd and calls Season2ActionManager.ContactPersonBehave on the same
 * object. It can also open the tablet mission menu and mark the mission done. The event handlers
 * are added in OnEnable and removed in OnDisable.
 */
using System.Collections;
using ZalvaFen.Character;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace ZalvaFen.ActionZone
{
    public class Season2DialogController : MonoBehaviour
    {
        [SerializeField] private Season season;
        public PlayableDirector playableDirector;
        public bool playOnAwake;
        public PlayableAsset[] dialogueLists;

        private Season2ActionManager actionManager;
        [SerializeField] private bool showMissionOnTablet;

        [SerializeField] private AudioSource audioSource;
        [SerializeField] private MixerGroups mixerGroup;

        [SerializeField] private bool missionDoneAfterDialog;
        [SerializeField] private Season2Missions.S2MissionName missionName;
        private Season2Missions missionsSource;
        private const string MissionPath = "Mission/S2MissionItems";

        [Space(16)] [SerializeField] private bool runEventOnLoad = false;
        [SerializeField] private float timeOnLoad;
        [SerializeField] private UnityEvent eventOnLoad;

        [SerializeField] private bool runEventOnPlayDialog = false;
        [SerializeField] private float timeOnPlay;
        [SerializeField] private UnityEvent unityEventOnPlay;

        [SerializeField] private bool runEventAfterDialog = false;
        [SerializeField] private float timeAfterPlay;
        [SerializeField] private UnityEvent unityEvent;
        [SerializeField] private GameStatus gameStatusOnEnd;

        private void Awake()
        {
            missionsSource = Resources.Load<Season2Missions>(MissionPath);
            // Has to be set in Awake, before the director would start playing on its own.
            if (playOnAwake) { playableDirector.playOnAwake = true; }
        }

        private void OnEnable()
        {
            audioSource.outputAudioMixerGroup = SoundManagerData.Instance.InitMixerToSource(mixerGroup);
            // Fetched here and again in Start. The stopped handler and PlayDialogAnimation rely on
            // a Season2ActionManager being on this GameObject.
            actionManager = GetComponent<Season2ActionManager>();

            if (runEventOnLoad && !missionsSource.s2Mission[(int)missionName].infoForMission.missionIsDone)
            {
                if (timeOnLoad <= 0)
                {
                    eventOnLoad?.Invoke();
                }
                else
                {
                    StartCoroutine(PlayEventOnLoad());
                }
            }

            // Pairs with the removal in OnDisable, so disabling and re-enabling does not add the
            // handlers twice.
            playableDirector.played += OnPlayableDirectorPlayed;
            playableDirector.stopped += OnPlayableDirectorStopped;
        }

        private void OnDisable()
        {
            // Unity's bool conversion is false for a destroyed director, so teardown skips the
            // removal.
            if (playableDirector)
            {
                playableDirector.played -= OnPlayableDirectorPlayed;
                playableDirector.stopped -= OnPlayableDirectorStopped;
            }
        }

        private void Start()
        {
            actionManager = GetComponent<Season2ActionManager>();

            // An auto-playing dialog whose mission is still open puts the game in cutscene mode
            // from the start.
            if (playOnAwake && !missionsSource.s2Mission[(int)missionName].infoForMission.missionIsDone)
            {
                GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InCutScene, 0);
            }
        }

        IEnumerator PlayEventOnLoad()
        {
            yield return Yielding.Get(timeOnLoad);
            eventOnLoad?.Invoke();
        }

        private void OnPlayableDirectorPlayed(PlayableDirector _aDirector)
        {
            // These handlers ignore events from any other director.
            if (playableDirector != _aDirector)
                return;
            if (runEventOnPlayDialog)
            {
                if (timeOnPlay <= 0)
                {
                    unityEventOnPlay.Invoke();
                }
                else
                {
                    StartCoroutine(PlayEventOnTime());
                }
            }
        }

        IEnumerator PlayEventOnTime()
        {
            yield return Yielding.Get(timeOnPlay);
            unityEventOnPlay.Invoke();
        }

        private void OnPlayableDirectorStopped(PlayableDirector aDirector)
        {
            if (playableDirector != aDirector)
                return;

            if (runEventAfterDialog)
            {
                if (timeAfterPlay <= 0)
                {
                    unityEvent.Invoke();
                }
                else
                {
                    StartCoroutine(RunEvent());
                }
            }

            // The end status is both broadcast and stored as the current status.
            GameStatusData.Instance.responseGameStatus.Invoke(gameStatusOnEnd, 0);
            GameStatusData.Instance.CurrentGameStatus = gameStatusOnEnd;

            actionManager.ContactPersonBehave();

            // The flag may have been overwritten by the last PlayDialogAnimation call.
            if (showMissionOnTablet)
                StartCoroutine(OpenMissionMenu());

            // Set after the status change, so listeners to that broadcast still see the mission as
            // open.
            if (missionDoneAfterDialog)
                missionsSource.s2Mission[(int)missionName].infoForMission.missionIsDone = true;
        }

        IEnumerator RunEvent()
        {
            yield return Yielding.Get(timeAfterPlay);
            unityEvent.Invoke();
        }


        public bool PlayDialogAnimation(bool assignMissionOnTablet)
        {
            // The upper bound is exclusive, so three assets give index 0, 1 or 2. An empty array
            // makes the indexing throw.
            int index = Random.Range(0, dialogueLists.Length);
            playableDirector.playableAsset = dialogueLists[index];
            playableDirector.Play();

            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InCutScene, 0);

            if (actionManager.contactPerson != null)
                actionManager.contactPerson.HaveTalk = true;
            // The caller's choice replaces the serialized value, and the stopped handler reads it.
            showMissionOnTablet = assignMissionOnTablet;
            return true;
        }

        /// <summary>
        /// Opens the tablet, waits half a second, then opens its mission menu.
        /// </summary>
        private static IEnumerator OpenMissionMenu()
        {
            GameManager.Instance.gameHud.tabletInteraction.OnClickInteraction();
            yield return Yielding.Get(0.5f);
            GameManager.Instance.gameHud.tabletMenu.OpenMissionMenu();
        }
    }
}
