/*
 * Click action for exits. It opens one of three gates: the unlock key is in the inventory, the
 * required mission is done, or no condition is set. On success it either enters option-popup mode
 * or moves to the next scene and sets up the mini-bus; both paths can also mark the current
 * mission done. On failure it plays the next entry of audioDatas as feedback, cycling through the
 * list.
 */
using Assets.ZalvaFen.Scene;
using ZalvaFen.Character;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class Season2Entrance : MonoBehaviour, Season2IOnClickAction
    {
        public ScenesList nextScene;
        [SerializeField] private ScenePos nextScenePos;
        public bool nextSceneIsComic;
        [SerializeField] private ComicList nextComic;
        [SerializeField] private ScenesList nextSceneAfterComic;
        public Season2NextSceneStatus nextSceneStatus;

        public bool needKeyToUnlock;
        public Season2Missions.NameItem unlockKeyName;

        public bool isBusStation;
        public MiniBus miniBus;
        public bool nextZoneHasBusStation;
        public AudioData[] audioDatas;
        /// <summary>
        /// Position in audioDatas. Once it reaches the array length, the next failed click resets
        /// it to 0 without playing, so with two clips the clicks go: clip 0, clip 1, silence, clip
        /// 0, and so on.
        /// </summary>
        int audioIndex;
        public float delayToPlaySound;

        public bool hasDialogController;
        public Season2DialogController dialogController;

        /// <summary>
        /// Latch that keeps GoNextScene from starting the scene change more than once; it is never
        /// reset.
        /// </summary>
        private bool isIconTouched = false;

        public void SetActionBehaviour(Season2ActionManager actionManager)
        {
            Season2Player.Instance.EndMove();

            // Only points the camera at this entrance and flags a touch zoom; no zoom action is
            // invoked here.
            if (actionManager.zoomWhenClicked)
            {
                actionManager.CameraController.SelectedObject = transform;
                actionManager.CameraController.TargetZoom = actionManager.targetZoom;
                actionManager.CameraController.ZoomCameraWhenTouch = true;
            }

            if (needKeyToUnlock)
            {
                // An empty inventory goes straight to the failure sound.
                if (GameManager.Instance.inventory.itemIndex.Count > 0)
                {
                    for (int i = 0; i < GameManager.Instance.inventory.itemIndex.Count; i++)
                    {
                        // A match acts and breaks out. A miss continues until the last item, so
                        // the failure sound plays at most once per click.
                        if (GameManager.Instance.inventory.itemIndex[i] == (int)unlockKeyName)
                        {
                            // In popup mode the key stays in the inventory; only the direct scene
                            // change removes it.
                            if (actionManager.hasOptionPopupMenu)
                            {
                                GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.OptionPopupMode, 0);
                                CurrentMissionDone(actionManager);
                            }
                            else
                            {
                                GameManager.Instance.inventory.RemoveSeason2Item(unlockKeyName);
                                GoNextScene();
                                CurrentMissionDone(actionManager);
                                SetMiniBusForNextScene(actionManager);
                            }
                            break;
                        }
                        else if (i < GameManager.Instance.inventory.itemIndex.Count - 1) continue;
                        else if (audioIndex < audioDatas.Length)
                        {
                            SoundManagerData.Instance.PlayCharacterBg(audioDatas[audioIndex], delayToPlaySound);
                            audioIndex += 1;
                        }
                        else
                        {
                            audioIndex = 0;
                        }
                    }
                }
                else if (audioIndex < audioDatas.Length)
                {
                    SoundManagerData.Instance.PlayCharacterBg(audioDatas[audioIndex], delayToPlaySound);
                    audioIndex += 1;
                }
                else
                {
                    audioIndex = 0;
                }
            }
            else if (actionManager.needMissionDoneToUnlock)
            {
                // Unlocks once the mission named by the manager's s2MissionNameToUnlock is done.
                if(actionManager.MyMissions.s2Mission[(int)actionManager.s2MissionNameToUnlock].infoForMission.missionIsDone)
                {
                    if (actionManager.hasOptionPopupMenu)
                    {
                        GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.OptionPopupMode, 0);
                        CurrentMissionDone(actionManager);
                    }
                    else
                    {
                        GoNextScene();
                        CurrentMissionDone(actionManager);
                        SetMiniBusForNextScene(actionManager);
                    }
                } 
                else if (audioIndex < audioDatas.Length)
                {
                    SoundManagerData.Instance.PlayCharacterBg(audioDatas[audioIndex], delayToPlaySound);
                    audioIndex += 1;
                }
                else
                {
                    audioIndex = 0;
                }
            }
            else
            {
                if (actionManager.hasOptionPopupMenu)
                {
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.OptionPopupMode, 0);
                    CurrentMissionDone(actionManager);
                }
                else
                {
                    GoNextScene();
                    SetMiniBusForNextScene(actionManager);
                    CurrentMissionDone(actionManager);
                }                
            }
        }

        /// <summary>
        /// Calls the static NextSceneStatus.BusStation only for bus-station entrances.
        /// </summary>
        private void SetMiniBusForNextScene(Season2ActionManager actionManager)
        {
            if (isBusStation)
            {
                NextSceneStatus.BusStation(miniBus, nextZoneHasBusStation);
            }
        }

        void GoNextScene()
        {
            if (isIconTouched) { return; }

            isIconTouched = true;

            nextSceneStatus.GoNextScene(nextScene, nextScenePos, nextSceneIsComic, nextComic, nextSceneAfterComic, isBusStation, miniBus, nextZoneHasBusStation);
        }

        private void CurrentMissionDone(Season2ActionManager actionManager)
        {
            if (actionManager.whenClickedCurrentMissionDone)
            {
                Season2DoneMission.DoneCurrentMission(actionManager);
            }
        }
    }
}
