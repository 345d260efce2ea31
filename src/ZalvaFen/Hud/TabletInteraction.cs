/*
 * Handles the tablet button: it opens or closes the tablet, or, when a sub-menu is showing,
 * returns to the tablet root instead.
 */
using ZalvaFen.MissionAndItems;
using UnityEngine;
using UnityEngine.UI;
using ZalvaFen.Managers;

namespace ZalvaFen.Hud
{
    public class TabletInteraction : MonoBehaviour
    {
        [SerializeField] private Animator tabletAnimator;
        public Button tabletButton;
        [SerializeField] private GameHud gameHud;


        public GameStatus CurrentGameStatus { get; set; }

        private GameStatus lastStatus;
        [SerializeField] private AudioData buttonFx;

        private void Start()
        {
            tabletButton.onClick.AddListener(OnClickInteraction);
        }

        public void OnClickInteraction()
        {
            SoundManagerData.Instance.PlayFx(buttonFx);
            // Off the root, each sub-menu flagged as on is closed, and the tablet itself stays
            // open.
            if (!gameHud.IsOnTabletRoot)
            {
                if (gameHud.tabletMenu.MissionMenuIsOn)
                {
                    gameHud.tabletMenu.CloseMissionMenu();
                }

                if (gameHud.tabletMenu.GalleryIsOn)
                {
                    gameHud.tabletMenu.CloseBackgroundMenu();
                }

                if (gameHud.tabletMenu.CameraMenuIsOn) gameHud.tabletMenu.CloseCameraMenu();

            }
            else
            {
                if (!gameHud.TabletIsOpen)
                {
                    // The status before opening is kept so that closing can switch the game back
                    // to it. TabletPopup is the status while the tablet is open.
                    lastStatus = GameStatusData.Instance.CurrentGameStatus;
                    GameStatusData.Instance.responseGameStatus(GameStatus.TabletPopup, 0);
                    gameHud.tabletMenu.gameObject.SetActive(true);
                    tabletButton.gameObject.SetActive(false);
                    tabletAnimator.Play("OpenTablet");
                    gameHud.TabletIsOpen = true;
                }
                else
                {
                    // Closing only plays the animation and restores the saved status. The tablet
                    // menu object is left active.
                    tabletAnimator.Play("CloseTablet");
                    gameHud.TabletIsOpen = false;
                    GameStatusData.Instance.responseGameStatus(lastStatus, 0);
                }
            }
        }
    }
}
