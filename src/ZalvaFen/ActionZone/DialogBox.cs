/*
 * A click action for dialog zones. It stops the player and then either opens the option popup, or
 * starts a cutscene: it may add a mission to the tablet, turns the player and the contact person
 * toward each other, hides the action box, zooms once and plays a dialogue through
 * DialogController. After that it may mark the current mission done and may change the scene after
 * a delay.
 */
using System.Collections;
using ZalvaFen.Character;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Managers;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    [RequireComponent(typeof(DialogController))]
    public class DialogBox : MonoBehaviour, IOnClickAction
    {
        [SerializeField]
        private bool addMissionOnTablet;

        [SerializeField]
        private bool showMissionOnTablet;

        public bool hasMissionToAssign;

        [SerializeField]
        private Missions.MissionName missionToAssign;

        public bool disableCpWhenMissionAssigned;
        public Missions.MissionName missionNameToDisableCp;

        [SerializeField]
        private bool hasOptionPopupMenu;

        private ActionManager actionManager;

        private DialogController dialogController;

        public bool afterClickChangeScene;
        public float delayForSceneChange;
        public ScenesList nextScene;

        [SerializeField]
        private ScenePos nextScenePos;

        [SerializeField]
        private ComicList nextComic;

        [SerializeField]
        private ScenesList nextSceneAfterComic;

        public NextSceneStatus nextSceneStatus;

        void Start()
        {
            dialogController = GetComponent<DialogController>();
        }

        /// <summary>
        /// IsClicked makes the zoom setup run once per approach; ActionTrigger clears the flag when
        /// the player moves past maxDistance.
        /// </summary>
        private static void ZoomCameraBehave(ActionManager actionManager)
        {
            if (actionManager.IsClicked)
                return;

            actionManager.IsClicked = true;

            if (!actionManager.zoomWhenClicked)
                return;

            // The camera zooms onto the contact person's character, so contactPerson has to be set
            // when zoomWhenClicked is on.
            actionManager.CameraController.SelectedObject = actionManager.contactPerson.character;
            actionManager.CameraController.TargetZoom = actionManager.targetZoom;
            actionManager.CameraController.ZoomOnDialogue = true;
        }

        private static void DoneCurrentMission(ActionManager actionManager)
        {
            if (actionManager.whenClickedCurrentMissionDone)
                DoneMission.DoneCurrentMission(actionManager);
        }

        public void SetActionBehaviour(ActionManager action)
        {
            Player.Instance.EndMove();
            // On the popup path nothing else happens: no dialogue, no mission update and no scene
            // change.
            if (hasOptionPopupMenu)
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.OptionPopupMode, 0.0f);
                return;
            }

            GameStatusData.Instance.responseGameStatus(GameStatus.InCutScene, 0.0f);
            if (addMissionOnTablet)
                GameManager.Instance.missionInformationOnTablet.addSelectedMission((int)missionToAssign);

            // Both calls use action.contactPerson, which has to be assigned for this zone.
            Character.CharacterEyeController.KeepEyesOnTheTarget(action.contactPerson);
            Player.Instance.ChangePlayerDirection(action.contactPerson.character);
            action.actionBox.gameObject.SetActive(false);
            ZoomCameraBehave(action);
            // In the code shown here, PlayDialogAnimation returns true, so the mission step
            // follows each dialogue start.
            if (dialogController.PlayDialogAnimation(showMissionOnTablet))
                DoneCurrentMission(action);

            // The scene timer starts at once and runs alongside the dialogue; it does not wait for
            // the timeline to end.
            if (afterClickChangeScene)
                StartCoroutine(GoNextScene());
        }

        private IEnumerator GoNextScene()
        {
            yield return Yielding.Get(delayForSceneChange);
            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextComic, nextSceneAfterComic, false, null, false);
        }
    }
}
