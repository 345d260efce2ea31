/*
 * Click action for dialog zones. It stops the player, then either enters option-popup mode or runs
 * a cutscene. The cutscene branch can add a mission to the tablet, turns the player toward the
 * contact person and hides the action box. It then zooms the camera once and plays a dialog
 * timeline through Season2DialogController. After that it can mark the current mission done and
 * schedule a scene change after delayForSceneChange.
 */
using Assets.ZalvaFen.Scene;
using ZalvaFen.Character;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    [RequireComponent(typeof(Season2DialogController))]
    public class Season2DialogBox : MonoBehaviour, Season2IOnClickAction 
    {
        public Scene.Season season;
        public bool hasMissionToAssign;
        [SerializeField] private bool addMissionOnTablet;
        [SerializeField] private bool showMissionOnTablet;
        [SerializeField] private Season2Missions.S2MissionName s2MissionToAssign;
        [SerializeField] private bool hasOptionPopupMenu;
        
        private ActionManager actionManager;
        private Season2DialogController dialogController;

        public bool afterClickChangeScene;
        public float delayForSceneChange;
        public ScenesList nextScene;
        [SerializeField] private ScenePos nextScenePos;
        [SerializeField] private ComicList nextComic;
        [SerializeField] private ScenesList nextSceneAfterComic;

        public Season2NextSceneStatus nextSceneStatus;

        private void Start()
        {
            dialogController = GetComponent<Season2DialogController>();
        }
        
        /// <summary>
        /// IsClicked is set before the zoomWhenClicked check, so even a zone without zoom records
        /// the click. Without zoom, the remaining steps are skipped.
        /// </summary>
        private static void ZoomCameraBehave(Season2ActionManager actionManager)
        {
            if (actionManager.IsClicked) { return; }       
            actionManager.IsClicked = true;
            if (!actionManager.zoomWhenClicked) { return; }
            // Assumes the manager has a contact person; its character becomes the camera's zoom
            // target.
            actionManager.CameraController.SelectedObject = actionManager.contactPerson.character;
            actionManager.CameraController.TargetZoom = actionManager.targetZoom;
            actionManager.CameraController.ZoomOnDialogue = true;
            actionManager.CameraController.ZoomAction.Invoke();
        }

        private static void DoneCurrentMission(Season2ActionManager actionManager)
        {
            if (actionManager.whenClickedCurrentMissionDone)
            {
                Season2DoneMission.DoneCurrentMission(actionManager);
            }
        }

        public void SetActionBehaviour(Season2ActionManager action)
        {
            Season2Player.Instance.EndMove();

            // In popup mode nothing else happens here: no dialog, zoom or mission change.
            if (hasOptionPopupMenu)
            {
                GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.OptionPopupMode, 0);
            }
            else
            {
                GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.InCutScene, 0);
                if (addMissionOnTablet) { GameManager.Instance.missionInformationOnTablet.addSeason2SelectedMission.Invoke((int)s2MissionToAssign); }
                Season2CharacterEyeController.KeepEyesOnTheTarget(action.contactPerson);
                Season2Player.Instance.ChangePlayerDirection(action.contactPerson.character);
                action.actionBox.gameObject.SetActive(false);
                ZoomCameraBehave(action);

                // PlayDialogAnimation returns true after starting playback, so the mission is
                // marked done right after playback starts, not when the dialog ends.
                if (dialogController.PlayDialogAnimation(showMissionOnTablet))
                {
                    DoneCurrentMission(action);
                }

                if (afterClickChangeScene) { StartCoroutine(GoNextScene()); }
            }
        }

        System.Collections.IEnumerator GoNextScene()
        {
            yield return Yielding.Get(delayForSceneChange);

            // The comic flag comes from whether the destination is Season2Comic. Bus-station
            // arguments are always false and null here.
            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextScene == ScenesList.Season2Comic, nextComic, nextSceneAfterComic, false, null, false);
        }
    }
}
