/*
 * Represents one mini-game tile in the menu. Each time it is enabled, it checks the stored unlock
 * status for the mission tied to its season and sets isLocked. When the tile is pressed while
 * locked, it plays a lock animation and sound. When unlocked, it stores a flag that entry came
 * from the mini-game menu and asks the scene controller to load the tile's scene.
 */
using ZalvaFen.Hud.Interfaces;
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Missions;
using static ZalvaFen.MissionAndItems.Season2Missions;
using ZalvaFen.Scene;
using ZalvaFen.Sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class MiniGameContent : MonoBehaviour
    {
        /// <summary>
        /// Exposes the int value of the serialized season enum.
        /// </summary>
        public int SeasonIndex => (int)season;
        [SerializeField] private ZalvaFen.Scene.Season season; 
        public MissionName missionToUnlockMiniGame;
        public S2MissionName s2MissionToUnlockMiniGame;
        public Image image;
        public Sprite onSprite;
        public Sprite offSprite;
        [SerializeField] private Button button;
        [SerializeField] private ScenesList miniGameScene;
        [SerializeField] private GameObject lockIcon;
        [SerializeField] private Animator lockAnimator;
        private static readonly int Lock = Animator.StringToHash("Lock");
        [SerializeField] private AudioData lockAudioData;

        public bool isLocked;

    
        private void OnEnable()
        {
            // Running the check on every enable lets a tile unlock as soon as the menu is reopened
            // after the mission's stored status changes.
            UnlockMiniGame();
        }

        private void Start()
        {
            button.onClick.AddListener(PlayMiniGame);
        }

        private void PlayMiniGame()
        {
            if (isLocked)
            {
                LockAnimation();
                return;
            }

            // The flag is written before the scene load is requested.
            PlayerPrefsManager.SetEnterFromMiniGameMenu(true);
            GameManager.Instance.sceneController.LoadNextScene((int) miniGameScene);
        }

        private void UnlockMiniGame()
        {
            // Season1 checks missionToUnlockMiniGame and Season2 checks s2MissionToUnlockMiniGame.
            // Any other season value leaves the tile locked.
            if (season == ZalvaFen.Scene.Season.Season1 && PlayerPrefsManager.GetMiniGameStatus(missionToUnlockMiniGame))
            {
                lockIcon.SetActive(false);
                isLocked = false;
            }
            else if (season == ZalvaFen.Scene.Season.Season2 && PlayerPrefsManager.GetMiniGameStatus(s2MissionToUnlockMiniGame))
            {
                lockIcon.SetActive(false);
                isLocked = false;
            }
            else
            {
                // The lock icon is not touched on this path.
                isLocked = true;
            }
        }

        public void LockAnimation()
        {

            // Because this method is public, the guard makes calls on an unlocked tile do nothing.
            if (isLocked)
            {
                lockAnimator.SetTrigger(Lock);
                SoundManagerData.Instance.PlayFx(lockAudioData, 0f);
            }
           
        }
    }
}
