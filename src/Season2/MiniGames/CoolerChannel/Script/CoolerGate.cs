/*
 * Runs the cooler-gate screw mini-game. At Start it registers the scene with game status and
 * analytics. It eases the camera toward a screw and back, and declares a win once four screws are
 * out. Screw components set CurrentPosition and ZoomIn or ZoomOut, which Update applies each
 * frame, and call CheckForDoneGame after each removal. The game manager's goNextScene triggers
 * GoNextScene, which records mission status.
 */
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Network;
using ZalvaFen.Scene;
using System.Collections;
using UnityEngine;

namespace Season2.MiniGames.CoolerChannel.Script
{
    public class CoolerGate : MonoBehaviour
    {
        private int totalScrew = 4;

        [SerializeField] private Season2SceneToLoad storySceneToLoad;
        [SerializeField] private Camera myCamera;
        private float firstZoom;
        [SerializeField] private float targetZoom;
        [SerializeField] private float zoomSpeed;

        public Vector3 CurrentPosition { get; set; }

        private Vector3 firstPosition;

        public bool ZoomIn { get; set; }
        public bool ZoomOut { get; set; }

        private Season2ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/S2ChangeSceneData";

        [SerializeField] private Season2Missions.NameItem[] itemToTake;
        [SerializeField] private GameObject tutorialObject;
        private bool tutorialActive;

        void Start()
        {
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.Start, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
            GameStatusData.Instance.responseToSeason.Invoke(storySceneToLoad.season);
            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = storySceneToLoad.gameStatus;
            // changeSceneData must be loaded before SetSceneToChange, which invokes its
            // sceneToChange event with the next scene.
            changeSceneData = Resources.Load<Season2ChangeSceneData>(SceneDataPath);
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName, storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            SetSceneToChange();

            PlayerPrefsManager.SetNextSceneDoorSound(true);
            // The starting size and position are captured before any zoom, so ZoomOut eases back
            // to them.
            firstZoom = myCamera.orthographicSize;
            firstPosition = myCamera.transform.position;
            GameManager.Instance.goNextScene += GoNextScene;
        }

        void GoNextScene()
        {
            // With items, one completed mission status is recorded per item; with none, a single
            // incomplete status with item 0 is sent.
            if (itemToTake.Length != 0)
            {
                for (int i = 0; i < itemToTake.Length; i++)
                {
                    var item = itemToTake[i];
                    Season2EventManager.Instance.SetMissionStatus(true, (int)storySceneToLoad.s2MissionHasDone, (int)item);
                }
            }
            else
                Season2EventManager.Instance.SetMissionStatus(false, (int)storySceneToLoad.s2MissionHasDone, 0);
        }

        void SetSceneToChange()
        {
            changeSceneData.sceneToChange.Invoke((int)storySceneToLoad.nextScene);
        }

        void Update()
        {
            CameraBehave();
            TutorialBehave();
        }

        void CameraBehave()
        {
            if (ZoomIn)
            {
                ZoomOut = false;
                // Each frame covers a zoomSpeed times deltaTime fraction of the remaining
                // distance, toward a point 5 units lower on z than the screw.
                myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, CurrentPosition + new Vector3(0, 0, -5), zoomSpeed * Time.deltaTime);
                myCamera.orthographicSize = Mathf.LerpUnclamped(myCamera.orthographicSize, targetZoom, Time.deltaTime * zoomSpeed);
                // The size shrinks toward targetZoom from above, so with firstZoom 5 and
                // targetZoom 2 the zoom-in ends once the size drops below 2.1.
                if (myCamera.orthographicSize - targetZoom < .1f)
                {
                    tutorialActive = true;
                    tutorialObject.SetActive(true);
                    ZoomIn = false;
                }
            }
            if (ZoomOut)
            {
                myCamera.transform.position = Vector3.Lerp(myCamera.transform.position, firstPosition, zoomSpeed * Time.deltaTime);
                myCamera.orthographicSize = Mathf.LerpUnclamped(myCamera.orthographicSize, firstZoom, Time.deltaTime * zoomSpeed);
                tutorialObject.SetActive(false);
                tutorialActive = false;
            }
        }

        void TutorialBehave()
        {
            // The hint hides while the mouse is held and returns on release, only after a zoom-in
            // has finished.
            if (Input.GetMouseButtonDown(0) && tutorialActive) tutorialObject.SetActive(false);
            if (Input.GetMouseButtonUp(0) && tutorialActive) tutorialObject.SetActive(true);
        }

        public void CheckForDoneGame(int openCount)
        {
            // Each removed screw passes 1, so the fourth call brings totalScrew from 4 to 0 and
            // starts the win sequence.
            totalScrew -= openCount;
            if (totalScrew <= 0) StartCoroutine(Win());
        }

        IEnumerator Win()
        {
            yield return Yielding.Get(1.5f);
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0f);
            changeSceneData.SetWinStatus(false, storySceneToLoad.s2MissionHasDone);
            // This End call pairs with the Start analytics call in Start for the same scene name.
            GameAnalyticsController.SetPlayTimeStatus(GameAnalyticsController.LevelStatus.End, ((ScenesList)PlayerPrefsManager.GetNextScene()).ToString(), Time.time);
        }
    }
}
