/*
 * Shows its canvas when the game enters statusGame. For any other status it hides the canvas only
 * if the last scene-data event reported the last menu as off; otherwise the canvas stays as it is.
 */
using ZalvaFen.Hud.Interfaces;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class UiAction : MonoBehaviour, IEnableItem
    {
        /// <summary>
        /// Set by the lastMenuStatus event of either scene-data asset, and whichever raised last
        /// decides. It starts false, so until an event arrives, other statuses never hide the
        /// canvas.
        /// </summary>
        private bool lastMenuOff;

        public GameStatus statusGame;

        public GameObject canvas;

        /// <summary>
        /// SceneData
        /// </summary>
        private ChangeSceneData changeSceneData;

        private const string SceneDataPath = "Scene/ChangeSceneData";

        private Season2ChangeSceneData s2ChangeSceneData;
        private const string s2SceneDataPath = "Scene/S2ChangeSceneData";


        private void Awake()
        {
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
            s2ChangeSceneData = Resources.Load<Season2ChangeSceneData>(s2SceneDataPath);
        }

        public void SetItemActive(GameStatus gameStatus)
        {
            if (statusGame == gameStatus)
            {
                Enable();
            }
            else if (lastMenuOff)
            {
                Disable();
            }
        }

        private void OnEnable()
        {
            // Both assets are already loaded here, since Awake runs before OnEnable.
            changeSceneData.lastMenuStatus += GetLastMenuStatus;
            s2ChangeSceneData.lastMenuStatus += GetLastMenuStatus;
        }

        private void OnDisable()
        {
            changeSceneData.lastMenuStatus -= GetLastMenuStatus;
            s2ChangeSceneData.lastMenuStatus -= GetLastMenuStatus;
        }

        public void Enable()
        {
            // An unassigned or destroyed canvas is skipped.
            if (canvas)
                canvas.gameObject.SetActive(true);
        }

        public void Disable()
        {
            if (canvas)
                canvas.gameObject.SetActive(false);
        }

        private void GetLastMenuStatus(bool status)
        {
            lastMenuOff = status;
        }
    }
}
