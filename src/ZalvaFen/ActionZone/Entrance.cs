/*
 * A click action for doorways. It saves whether the next scene has dialogue on load, stops the
 * player and may zoom the camera. Three gates are checked in order: a key item in the inventory, a
 * required mission, or neither. When the gate passes, the option popup is shown and the mission is
 * marked done, or else the scene loads, the mission is marked done and the minibus is set up. When
 * the gate fails, the next clip from audioDatas is played.
 */
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class Entrance : MonoBehaviour, IOnClickAction
    {
        public ScenesList nextScene;

        [SerializeField]
        private ScenePos nextScenePos;

        [SerializeField]
        private ComicList nextComic;

        [SerializeField]
        private ScenesList nextSceneAfterComic;

        public NextSceneStatus nextSceneStatus;

        public bool needKeyToUnlock;
        public Missions.NameItem unlockKeyName;
        public bool nextSceneHasDialogOnload;
        public bool isBusStation;
        public MiniBus miniBus;
        public bool nextZoneHasBusStation;

        public AudioData[ ] audioDatas;
        /// <summary>
        /// Kept across clicks, so refusals step through the clips in turn.
        /// </summary>
        private int audioIndex;
        public float delayToPlaySound;

        public bool hasDialogController;
        public DialogController dialogController;
        private bool isIconTouched;
        public void SetActionBehaviour(ActionManager actionManager)
        {
            PlayerPrefsManager.SetNextSceneDialogStatus(nextSceneHasDialogOnload);
            Character.Player.Instance.EndMove();
            if (actionManager.zoomWhenClicked)
            {
                actionManager.CameraController.SelectedObject = transform;
                actionManager.CameraController.TargetZoom = actionManager.targetZoom;
                actionManager.CameraController.ZoomCameraWhenTouch = true;
            }

            // The key gate comes first; when it is set, the mission gate below is never reached,
            // because the branch returns.
            if (needKeyToUnlock)
            {
                if (GameManager.Instance.inventory.itemIndex.Count > 0)
                {
                    // Scans the inventory for the key's enum value; a match runs the unlock path
                    // and stops the scan.
                    for (int i = 0; i < GameManager.Instance.inventory.itemIndex.Count; i++)
                    {
                        if (GameManager.Instance.inventory.itemIndex[ i ] == (int)unlockKeyName)
                        {
                            if (actionManager.hasOptionPopupMenu)
                            {
                                GameStatusData.Instance.responseGameStatus(GameStatus.OptionPopupMode, 0.0f);
                                CurrentMissionDone(actionManager);
                            }
                            else
                            {
                                // The key is used up only on the direct path; on the popup path it
                                // stays in the inventory.
                                GameManager.Instance.inventory.RemoveItem(unlockKeyName);
                                GoNextScene();
                                CurrentMissionDone(actionManager);
                                SetMiniBusForNextScene(actionManager);
                            }
                            break;
                        }
                        else if (i < GameManager.Instance.inventory.itemIndex.Count - 1) continue;
                        else
                        {
                            // With two clips, clicks play clip 0, then clip 1, then a silent click
                            // that resets the index, then clip 0 again.
                            if (audioIndex < audioDatas.Length)
                            {
                                SoundManagerData.Instance.PlayCharacterBg(audioDatas[ audioIndex ], delayToPlaySound);
                                audioIndex++;
                            }
                            else
                            {
                                audioIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    if (audioIndex < audioDatas.Length)
                    {
                        SoundManagerData.Instance.PlayCharacterBg(audioDatas[ audioIndex ], delayToPlaySound);
                        audioIndex++;
                    }
                    else
                    {
                        audioIndex = 0;
                    }
                }
                return;
            }

            if (actionManager.needMissionDoneToUnlock)
            {
                // The mission enum value is used as the index into the mission array.
                if (actionManager.MyMissions.mission[ (int)actionManager.missionNameToUnlock ].infoForMission.missionIsDone)
                {
                    if (actionManager.hasOptionPopupMenu)
                    {
                        GameStatusData.Instance.responseGameStatus(GameStatus.OptionPopupMode, 0.0f);
                        CurrentMissionDone(actionManager);
                    }
                    else
                    {
                        GoNextScene();
                        CurrentMissionDone(actionManager);
                        SetMiniBusForNextScene(actionManager);
                    }
                    return;
                }
                if (audioIndex < audioDatas.Length)
                {
                    SoundManagerData.Instance.PlayCharacterBg(audioDatas[ audioIndex ], delayToPlaySound);
                    audioIndex++;
                }
                else
                {
                    audioIndex = 0;
                }
                return;
            }

            if (actionManager.hasOptionPopupMenu)
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.OptionPopupMode, 0.0f);
                CurrentMissionDone(actionManager);
            }
            else
            {
                // With no gate, the same three steps run as on the unlocked paths, but with the
                // minibus set before the mission is marked done.
                GoNextScene();
                SetMiniBusForNextScene(actionManager);
                CurrentMissionDone(actionManager);
            }
        }

        private void SetMiniBusForNextScene(ActionManager actionManager)
        {
            // Only bus-station entrances pass the minibus settings on.
            if (isBusStation)
                NextSceneStatus.BusStation(miniBus, nextZoneHasBusStation);
            
        }

        private void GoNextScene()
        {
            // isIconTouched stops repeated clicks from asking for a second scene load; nothing in
            // this class clears it.
            if (isIconTouched)
                return;
            
            isIconTouched = true;
            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextComic, nextSceneAfterComic, isBusStation, miniBus, nextZoneHasBusStation);
        }

        private void CurrentMissionDone(ActionManager actionManager)
        {
            if (actionManager.whenClickedCurrentMissionDone)
                DoneMission.DoneCurrentMission(actionManager);
        }
    }
}
