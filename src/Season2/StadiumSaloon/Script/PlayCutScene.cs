/*
 * Click action that starts a cutscene. When the player must first stand in a set spot, the first
 * call only sends them there, and a later call plays the timeline. Playing puts the game into
 * cutscene status; when this director stops, the status returns to in-game and the completion
 * event fires. The director is required on the same object and is fetched in Awake, before
 * OnEnable subscribes to it; OnDisable unsubscribes.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Character;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace Season2.StadiumSaloon.Script
{
    [RequireComponent(typeof(PlayableDirector))]
    public class PlayCutScene : MonoBehaviour, Season2IOnClickAction
    {
        private PlayableDirector playableDirector;

        [SerializeField] private bool needChangePositionToAct;
        [SerializeField] private Transform correctPositionToAct;
        [SerializeField] private Transform directionToAct;

        [SerializeField] private UnityEvent callAfterCutSceneDone;
        [SerializeField] private Animator animator;

        private void Awake()
        {
            playableDirector = GetComponent<PlayableDirector>();
        }

        private void OnEnable()
        {
            playableDirector.stopped += OnPlayableDirectorStopped;
        }

        private void OnDisable()
        {
            playableDirector.stopped -= OnPlayableDirectorStopped;
        }

        public void SetActionBehaviour(Season2ActionManager actionManager)
        {
            // Plays the timeline and the PullTable animation together, completes the mission when
            // the action is marked for it, turns the player toward directionToAct and hides the
            // action box.
            if (!needChangePositionToAct)
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.InCutScene, 0);
                playableDirector.Play();
                animator.Play("PullTable");
                DoneCurrentMission(actionManager);
                Season2Player.Instance.ChangePlayerDirection(directionToAct);
                actionManager.actionBox.SetActive(false);
            }
            else
            {
                // Sends the player to the act spot and blocks acting on the target meanwhile;
                // clearing needChangePositionToAct makes the next call take the play branch.
                Season2Player.Instance.targeting.PositionToAct = correctPositionToAct.position;
                actionManager.selectedTarget.CanAct = false;
                actionManager.selectedTarget.NeedToChangePositionForAct = true;
                Season2Player.Instance.ChangePositionToAct = true;
                Season2Player.Instance.SetTarget(correctPositionToAct);
                needChangePositionToAct = false;
            }
        }

        private void OnPlayableDirectorStopped(PlayableDirector aDirector)
        {
            // Ignores stop events from any other director.
            if (playableDirector != aDirector)
                return;

            GameStatusData.Instance.responseGameStatus(GameStatus.InGame, 0);
            callAfterCutSceneDone.Invoke();
        }

        private static void DoneCurrentMission(Season2ActionManager actionManager)
        {
            // Completes the mission only when the action manager is set to finish it on click.
            if (actionManager.whenClickedCurrentMissionDone)
            {
                Season2DoneMission.DoneCurrentMission(actionManager);
            }
        }
    }
}
