/*
 * Runs a word-sorting game. On start it marks the mission as assigned and repeats the name groups
 * until the category list has at least 18 entries. It shuffles that list, spawns 18 word boxes in
 * a 9 by 2 grid, and gives each target box a category plus one randomly chosen first word. Target
 * boxes and this class share a running count of correct words still to place. Boxes add their
 * starting counts, and drops raise or lower the total; when it reaches zero, the win popup is
 * shown and the win is recorded. BackButton and SetSceneToChange pick the story scene or the menu
 * scene.
 */
using System.Collections.Generic;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using static ZalvaFen.MissionAndItems.Missions;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static ZalvaFen.MissionAndItems.GameNameItems;
using Random = UnityEngine.Random;


namespace Season1.MiniGames.GameName.Script
{
    public class GameNameLevel : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so target boxes can reach it when their delayed Start runs.
        /// </summary>
        public static GameNameLevel instance;
        public MissionName missionName;
        #region Values
        [Header("MiniGame In Story")]
        [SerializeField] private SceneToLoad storySceneToLoad;
        [Header("MiniGame In Menu")]
        [SerializeField] private SceneToLoad miniGameSceneToLoad;
        /// <summary>
        /// Number of word boxes spawned; the layout loop covers RowCount times Column, which is
        /// also 18.
        /// </summary>
        private const int BoxCount = 18;
        private GameNameContent[] characters;
        private GameNameContent touchedButton;
        [SerializeField] private Text firstWord;
        [SerializeField] private string[] firstWordList;
        [SerializeField] private GameObject wordBox;
        [SerializeField] private Transform contents;
        [SerializeField] private GameNameTargetBox[] targetBox;
        /// <summary>
        /// Name groups repeated until there are at least BoxCount; after the shuffle, entry i feeds
        /// word box i.
        /// </summary>
        private readonly List<GameNameWord> categories = new List<GameNameWord>();
        private string checkText;
        private int myWord;
        private string answer;
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        private GameNameItems gameNameItems;
        private const string GameNamePath = "MiniGames/GameName/GameNameItems";
        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";
        private const int MaxNumberForChoose = 18;
        private int randomChoose;
        private const int RowCount = 9;
        private const int Column = 2;
        /// <summary>
        /// Correct placements still outstanding; when it drops to zero or below, the win is
        /// triggered.
        /// </summary>
        public int totalTrueWorld;
        private NameItem nameItem;
        #endregion
        private void Awake()
        {
            instance = this;
            missionsSource =  Resources.Load<Missions>(MissionPath);
            gameNameItems = Resources.Load<GameNameItems>(GameNamePath);
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }
        private void Start()
        {
            // The status comes from the story scene data even when the game was entered from the
            // menu.
            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.NestedMiniGame;
            if (!missionsSource.mission[(int) missionName].infoForMission.missionAssigned)
            {
                missionsSource.mission[(int) missionName].infoForMission.missionAssigned = true;
            }
            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            TakeNames();
            WordManager();
            WordAdd();
            ChooseRandomFirstWord();
            SetSceneToChange();
        }
        private void TakeNames() 
        {
            // Whole lists are appended on each pass, so the count can exceed 18; with 5 groups it
            // becomes 20.
            while (categories.Count < BoxCount)
            {
                for (var i = 0; i < gameNameItems.namesList.Length; i++)
                {
                    categories.Add(gameNameItems.namesList[i]);
                }
            }
            // One first word for the whole round, shared by every target box and the displayed
            // label.
            randomChoose = Random.Range(0, firstWordList.Length);
            for (var i = 0; i < targetBox.Length; i++)
            {
                // Target box i takes namesList entry i in its unshuffled order, so namesList needs
                // at least as many entries as targetBox.
                targetBox[i].SetTitle(gameNameItems.namesList[i].categoryName);
                targetBox[i].SetTitleIndex(gameNameItems.namesList[i].categoryIndex);
                targetBox[i].SetFirstWordIndex(randomChoose);
            }
        }
        private void WordManager()
        {
            // Fisher–Yates shuffle: each position swaps with a random position at or after it, so
            // every order is equally likely.
            for (var i = 0; i < categories.Count; i++)
            {
                var temp = categories[i];
                var randomIndex = Random.Range(i, categories.Count);
                categories[i] = categories[randomIndex];
                categories[randomIndex] = temp;
            }
            characters = new GameNameContent[BoxCount];
            for (var i = 0; i < BoxCount; i++)
            {
                
                characters[i] = Instantiate(wordBox, contents).GetComponent<GameNameContent>();
                // Box i takes entry i of the inner list of the i-th shuffled group, so each group
                // needs more than i entries for whichever slot it lands in.
                characters[i].myText.text = categories[i].categories[i].names;
                characters[i].categoryIndex = categories[i].categoryIndex;
                characters[i].firstWordIndex = categories[i].categories[i].firstWordIndex;
                // Every target box whose category and first word match raises its own expected
                // count.
                SetTrueNumbers(categories[i].categoryIndex, categories[i].categories[i].firstWordIndex);
            }
        }
        private void WordAdd() 
        {
            for (var i = 0; i < Column; i++)
            {
                for (var j = 0; j < RowCount; j++)
                {
                    // Column i, row j sits at x = 290 - 70j, y = 60 - 53i; for example, box 10 (i
                    // 1, j 1) is placed at (220, 7).
                    characters[j + i * RowCount].rect.anchoredPosition = new Vector2(290 - 70 * j, 60 - 53 * i);
                }
            }
        }
        public bool Click(GameNameContent click)
        {
            // Returns false while a button is already recorded, so only the first click is
            // accepted.
            if (touchedButton != null)
            {
                return false;
            }
            touchedButton = click;
            return true;
        }
        /// <summary>
        /// Called by each target box one second after it starts, to add that box's starting count.
        /// </summary>
        public void FirstAddToTotalTrueWords(int trueCount)
        {
            totalTrueWorld += trueCount;
        }
        public void DecreaseFilledBox()
        {
            // A correct drop or the removal of a wrong word lowers the total; at zero or below the
            // win popup is shown.
            totalTrueWorld--;
            if (totalTrueWorld <= 0)
            {
                GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 1);
                // Records the win for the story scene's mission with an empty reward list.
                changeSceneData.SetWinStatus(false, storySceneToLoad.missionHasDone, new NameItem[0]);  
            }
        }
        public void IncreaseFilledBox()
        {
            // A wrong drop or the removal of a correct word raises the total, and it must be
            // undone before a win.
            totalTrueWorld++;
        }
        private void ChooseRandomFirstWord() 
        {
            firstWord.text = firstWordList[randomChoose];
        }
        private void SetTrueNumbers(int categoryIndex, int firstWordIndex)
        {
            // Every word box is checked against every target box.
            for (var i = 0; i < targetBox.Length; i++)  
            {
                targetBox[i].SetTrueWordCount(categoryIndex, firstWordIndex);
            }
        }
        
        ///Back Button 
        public void BackButton()
        {
            // Until the mission is done, back returns to the story scene; after that it goes to
            // the mini-game menu scene.
            if (!missionsSource.mission[(int) missionName].infoForMission.missionIsDone)
            {
                GameManager.Instance.sceneController.LoadNextScene((int)storySceneToLoad.nextScene, 0);
            }
            else
            {
                GameManager.Instance.sceneController.LoadNextScene((int)miniGameSceneToLoad.nextScene, 0);
            }
        }
        private void SetSceneToChange()
        {
            // The scene is chosen by whether the player came from the mini-game menu, not by
            // mission state as in BackButton.
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                changeSceneData.sceneToChange.Invoke(((int) storySceneToLoad.nextScene));
            }
            else
            {
                changeSceneData.sceneToChange.Invoke(((int) miniGameSceneToLoad.nextScene));
            }
        }
    }
}
