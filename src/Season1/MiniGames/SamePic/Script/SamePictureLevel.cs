/*
 * Sets up and scores the picture-matching game. Start reports the status and marks the mission
 * assigned. It then gives each target box a category picture and index, creates 18 shuffled images
 * and counts the matches for each box, lays the images out in a 9-by-2 grid and sets the scene to
 * change to. Target boxes report through DecreaseFilledBox and IncreaseFilledBox, and when the
 * count of unfilled boxes reaches zero the win popup shows.
 */
using System.Collections.Generic;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Season1.MiniGames.SamePic.Script
{
    public class SamePictureLevel : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so images and target boxes can call back into the level.
        /// </summary>
        public static SamePictureLevel instance;
        [SerializeField] private Missions.MissionName missionName;

        private const string SceneDataPath = "Scene/ChangeSceneData";
        private ChangeSceneData changeSceneData;

        /// <summary>
        /// List of contents
        /// </summary>
        private readonly List<SamePicsItems.SamePicContent> categories = new List<SamePicsItems.SamePicContent>();

        /// <summary>
        /// Category index values are used as positions in categoryList, so they must run from zero
        /// in list order.
        /// </summary>
        private readonly List<int> categoryIndex = new List<int>();

        [Header("MiniGame In Story")]
        [SerializeField] private SceneToLoad sceneToLoad;

        [Header("MiniGame In Menu")]
        [SerializeField] private SceneToLoad sceneToLoadInMiniGame;
        
        //Dahi
        public SamePicsItems contents;

        //Tedad Box
        private const int BoxCount = 18;

        //List of box
        private SamePictureImages[] images;

        //Instance of clicked box
        private SamePictureImages touchedButton;

        //Image Script
        [SerializeField] private GameObject imageBox;

        //List of target of box
        [SerializeField] private Transform content;

        //This is a bowl of Dahi that contains similar Dahi
        [SerializeField] private SamePictureTargetBox[] targetBox;

        private string checkText;

        private int myPics;
        private string answer;


        //Mission Source
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";

        public SamePicsItems.SamePicContent[] categoryList;


        public SamePicsItems.CategoryContent[] categoryContents;
        /// <summary>
        /// RowCount times Column equals BoxCount, so PicAdd places every created image.
        /// </summary>
        private const int RowCount = 9, Column = 2;

        private int filledBox;

        private void Awake()
        {
            instance = this;
            
            missionsSource = Resources.Load<Missions>(MissionPath);
            
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }

        private void Start()
        {
            // Counts the boxes not yet filled; three boxes must report filled before the win popup
            // shows.
            filledBox = 3;
            
            GameStatusData.Instance.responseGameStatus.Invoke(sceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.NestedMiniGame;
            
            if (!missionsSource.mission[(int) missionName].infoForMission.missionAssigned)
            {
                missionsSource.mission[(int) missionName].infoForMission.missionAssigned = true;
            }

            sceneToLoad.SetNextSceneInformation(sceneToLoad.nextScene, sceneToLoad.comicName,
                sceneToLoad.sceneToLoadAfterComic, sceneToLoad.posToLoad);
            // ShowCategory must run before ImageManager, because SetTrueWordCount compares each
            // image with the index a box was given.
            ShowCategory();
            ImageManager();
            PicAdd();
            SetSceneToChange();
        }

        private void ShowCategory()
        {
            //Repeat Dahi of contents
            while (categories.Count < BoxCount)
            {
                for (var i = 0; i < categoryList.Length; i++)
                {
                    categories.Add(categoryList[i]);
                }
            }

            for (var i = 0; i < categoryList.Length; i++)
            {
                categoryIndex.Add(categoryList[i].categoryIndex);
            }

            for (var i = 0; i < categoryIndex.Count; i++)
            {
                //Choose a random Dahi
                var randomIndex = Random.Range(0, categoryIndex.Count);

                int temp = categoryIndex[randomIndex];
                categoryIndex[randomIndex] = categoryIndex[i];
                categoryIndex[i] = temp;

                // The boxes are reassigned after every swap, so the last pass decides what each
                // one shows; targetBox must be no longer than categoryList.
                for (var j = 0; j < targetBox.Length; j++)
                {
                    targetBox[j].SetImage(categoryList[categoryIndex[j]].categoryImage);
                    targetBox[j].SetImageIndex(categoryList[categoryIndex[j]].categoryIndex);
                }
            }
        }

        private void ImageManager()
        {
            var content = categoryContents;
            //Choose random image and food
            for (var j = 0; j < categoryContents.Length; j++)
            {
                var temp = content[j];
                var i = Random.Range(j, content.Length);
                content[j] = content[i];
                content[i] = temp;
            }

            // Only the first 18 shuffled contents are used, so categoryContents needs at least 18
            // entries.
            images = new SamePictureImages[BoxCount];

            for (var i = 0; i < BoxCount; i++)
            {
                images[i] = Instantiate(imageBox, this.content).GetComponent<SamePictureImages>();
                var pic = content[i];
                images[i].myImage.sprite = pic.picture;
                images[i].imageIndex = pic.picIndex;
                // Each image adds one to the expected count of every box with the same index.
                SetTrueNumbers(images[i].imageIndex);
            }
        }

        private void SetTrueNumbers(int index)
        {
            for (var i = 0; i < targetBox.Length; i++)
            {
                targetBox[i].SetTrueWordCount(index);
            }
        }

        /// <summary>
        /// For adding pics
        /// </summary>
        private void PicAdd()
        {
            for (int j = 0; j < Column; j++)
            {
                for (int i = 0; i < RowCount; i++)
                {
                    // Rows run right to left from x 288 in steps of 70, and columns go down from y
                    // 55 in steps of 53; image 11 (i 2, j 1) lands at 148, 2.
                    images[i + (j * RowCount)].rect.anchoredPosition = new Vector2(288 - (70 * i), 55 - (53 * j));
                }
            }
        }

        /// <summary>
        /// Check button that clicked
        /// </summary>
        /// <param name="click"></param>
        public bool Click(SamePictureImages click)
        {
            // Only the first clicked picture is stored; later calls return false and leave it
            // unchanged.
            if (touchedButton != null)
            {
                return false;
            }

            touchedButton = click;
            return true;
        }

        public void DecreaseFilledBox()
        {
            filledBox--;
            if (filledBox > 0) return;
            
            // The popup is requested with a value of 1 once no box is left unfilled.
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 1f);
            changeSceneData.SetWinStatus(false, sceneToLoad.missionHasDone);
        }
        
        public void IncreaseFilledBox()
        {
            filledBox++;
        }

        public void BackButton()
        {
            // The PlayerPrefs flag tells whether play began from the mini-game menu; if so, the
            // menu scene data is used, otherwise the story one.
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                GameManager.Instance.sceneController.LoadNextScene((int) sceneToLoad.nextScene, sceneToLoad.delayTime);
            }
            else
            {
                GameManager.Instance.sceneController.LoadNextScene((int) sceneToLoadInMiniGame.nextScene,
                    sceneToLoadInMiniGame.delayTime);
            }
        }
        
        private void SetSceneToChange()
        {
            // Makes the same choice as BackButton, so the registered scene matches where Back
            // leads.
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                changeSceneData.sceneToChange((int) sceneToLoad.nextScene);
            }
            else
            {
                changeSceneData.sceneToChange((int) sceneToLoadInMiniGame.nextScene);
            }
        }
    }
}
