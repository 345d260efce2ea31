/*
 * Runs the tablet's sub-menus and the chosen background image: missions, the background gallery
 * with its confirm popup, and camera pictures. Opening a sub-menu clears the HUD's IsOnTabletRoot
 * flag and closing one sets it again. Most actions do nothing unless the HUD reports the tablet
 * open. Background choice is a preview-then-confirm flow: SelectImage shows an image, Yes saves it
 * to prefs, and No or closing the gallery restores the last saved one.
 */
using UnityEngine.UI;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.Hud
{
    public class Tablet : MonoBehaviour
    {
        [SerializeField] private GameObject missionMenu;
        [SerializeField] private GameObject galleryPopup;
        [SerializeField] private GameObject galleryMenu;
        [SerializeField] private GameObject cameraPictureMenu;

        [SerializeField] private Image[] selectPoint;
        [SerializeField] private Image tabletBackground;

        /// <summary>
        /// Static, so it is shared by every Tablet instance. It is reloaded on Start and on each
        /// SelectImage.
        /// </summary>
        private static TabletImages tabletImagesSource;
        private const string ImagePath = "Tablet/TabletImageItems";
        /// <summary>
        /// lastImageIndex is the saved background that No restores. imageIndex is the one being
        /// previewed, and it is what Yes saves.
        /// </summary>
        private int lastImageIndex;
        private int imageIndex;

        [SerializeField] private AudioData buttonFx;

        public bool MissionMenuIsOn { get; set; }
        public bool GalleryIsOn { get; private set; }

        public bool CameraMenuIsOn { get; set; }

        private Missions missions;
        private const string MissionPath = "Mission/MissionItems";

        [SerializeField] private Missions.MissionName missionNameToEnablePictureMenu;

        private void Start()
        {
            tabletImagesSource = Resources.Load<TabletImages>(ImagePath);
            // The saved index reads tabletImages directly, so it has to be within the asset's
            // array.
            lastImageIndex = PlayerPrefsManager.GetBackgroundImage();
            tabletBackground.sprite = tabletImagesSource.tabletImages[lastImageIndex].images;
            SelectPoint(lastImageIndex);
            missions = Resources.Load<Missions>(MissionPath);
        }

        public void OpenMissionMenu()
        {
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            GameManager.Instance.gameHud.IsOnTabletRoot = false;
            missionMenu.gameObject.SetActive(true);
            MissionMenuIsOn = true;
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        public void CloseMissionMenu()
        {
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            GameManager.Instance.gameHud.IsOnTabletRoot = true;
            missionMenu.gameObject.SetActive(false);
            MissionMenuIsOn = false;
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        private void OpenPopup()
        {
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            GameManager.Instance.gameHud.IsOnTabletRoot = false;
            galleryPopup.gameObject.SetActive(true);
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        public void OpenBackGroundMenu()
        {
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            GameManager.Instance.gameHud.IsOnTabletRoot = false;
            galleryMenu.gameObject.SetActive(true);
            GalleryIsOn = true;
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        public void CloseBackgroundMenu()
        {
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            GameManager.Instance.gameHud.IsOnTabletRoot = true;
            // An open popup or gallery means the preview was not confirmed, so No puts back the
            // saved image before the menu closes.
            if (galleryPopup.activeSelf)
            {
                galleryPopup.SetActive(false);
                No();
            }

            if (galleryMenu.activeSelf)
            {
                No();
                galleryMenu.gameObject.SetActive(false);
            }

            GalleryIsOn = false;
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        public void SelectImage(int index)
        {
            tabletImagesSource = Resources.Load<TabletImages>(ImagePath);
            // imageIndex is stored before the open check. A call while the tablet is closed
            // therefore still changes what a later Yes would save, though the sprite stays the
            // same.
            imageIndex = index;
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            tabletBackground.sprite = tabletImagesSource.tabletImages[index].images;
            SelectPoint(index);
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        public void Confirmation()
        {
            OpenPopup();
        }

        public void Yes()
        {
            PlayerPrefsManager.SetBackgroundImage(imageIndex);
            galleryMenu.SetActive(false);
            galleryPopup.SetActive(false);
            GameManager.Instance.gameHud.IsOnTabletRoot = true;
            SoundManagerData.Instance.PlayFx(buttonFx);
            // Updating lastImageIndex makes later No calls restore this newly saved image.
            lastImageIndex = imageIndex;
        }

        public void No()
        {
            tabletBackground.sprite = tabletImagesSource.tabletImages[lastImageIndex].images;
            SelectPoint(lastImageIndex);
            GalleryIsOn = false;
            GameManager.Instance.gameHud.IsOnTabletRoot = true;
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        private void SelectPoint(int index)
        {
            // Only the marker at index is enabled. An index outside the array leaves every marker
            // off.
            for (var i = 0; i < selectPoint.Length; i++) selectPoint[i].enabled = i == index;
        }

        public void OpenCameraMenu()
        {
            // The camera menu stays closed until the mission named in
            // missionNameToEnablePictureMenu is done.
            if (!missions.mission[(int) missionNameToEnablePictureMenu].infoForMission.missionIsDone) return;
            if (!GameManager.Instance.gameHud.TabletIsOpen) return;
            GameManager.Instance.gameHud.IsOnTabletRoot = false;
            CameraMenuIsOn = true;
            cameraPictureMenu.gameObject.SetActive(true);
            SoundManagerData.Instance.PlayFx(buttonFx);
        }

        public void CloseCameraMenu()
        {
            // Unlike the other close methods, this one runs whether or not the tablet is open, and
            // it plays no sound.
            GameManager.Instance.gameHud.IsOnTabletRoot = true;
            CameraMenuIsOn = false;
            cameraPictureMenu.gameObject.SetActive(false);
        }
    }
}
