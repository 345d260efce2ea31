/*
 * Runs a sliding-pipe puzzle on a square grid. LoadPlumberLevel reads one level from the JSON
 * asset, spawns a pipe prefab for each cell and stores the pipes in miniGamePlumberPipeScripts,
 * indexed [x, y] with y growing downward. Each LateUpdate then snaps every pipe to its computed
 * cell centre. A clicked pipe calls TileWantMove, which swaps it with an adjacent type-5 tile and
 * runs Search to flood water from the inlet through matching open gates. When water reaches the
 * outlet, WinIEnumerator fades the wheat sprites and either loads the next level or, after the
 * mode's last level, raises the win popup.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using ZalvaFen;
using ZalvaFen.Hud;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Managers;
using ZalvaFen.Scene;

namespace Season1.MiniGames.Obnezo2Plumper.Scripts
{
    public class MiniGamePlumberGroundScript : MonoBehaviour
    {
        /// <summary>
        /// World width of one cell. Cell centres and gizmo grid lines are spaced by this value.
        /// </summary>
        [SerializeField] private float tileSize = 1f;
        /// <summary>
        /// Side length of the grid. LoadPlumberLevel overwrites it from the JSON, so the serialized
        /// value only shapes the gizmos before play.
        /// </summary>
        [SerializeField] private int size = 4;
        [SerializeField] private AudioSource winAudioSource;
        /// <summary>
        /// Rebuilt from scratch by FixPreferredTilePositions on every LateUpdate, and by
        /// FixTilePositionsGizmos whenever gizmos draw.
        /// </summary>
        [SerializeField] private Vector3[,] tilePositions;
        [SerializeField] private MiniGamePlumberPipeScript[,] miniGamePlumberPipeScripts;
        /// <summary>
        /// Indexed by the tile type in the level JSON. Index 0 fills every cell the level does not
        /// list.
        /// </summary>
        [SerializeField] private MiniGamePlumberPipeScript[] prefabMiniGamePlumberPipeScripts;
        [SerializeField] private GameObject borderGameObject;
        [SerializeField] private SpriteRenderer shortWheatSpriteRenderer;
        [SerializeField] private SpriteRenderer longWheatSpriteRenderer;
        [SerializeField] private GameObject leftInputLineGameObject;
        [SerializeField] private GameObject topInputLineGameObject;
        [SerializeField] private GameObject rightExportLineGameObject;
        [SerializeField] private GameObject bottomExportLineGameObject;
        [SerializeField] private AudioSource endAudioSource;
        /// <summary>
        /// Highest zero-based level index played in each mode. Winning at that index ends the game
        /// instead of loading another level.
        /// </summary>
        [SerializeField] private int maxLevelInStoryMode;
        [SerializeField] private int maxLevelInMiniGameMode;
        private int curLevel;
        private float curSolveTime;
        /// <summary>
        /// Inlet and outlet cells. Search only reacts to coordinates that fall outside the grid,
        /// either below 0 or above size - 1, and the side they fall on decides which edge cell is
        /// checked.
        /// </summary>
        private int startX;
        private int startY;
        private int endX;
        private int endY;
        [SerializeField] private TextAsset plumberLevelsJsonText;
        public static MiniGamePlumberGroundScript instance;
        [SerializeField] private Missions.MissionName missionName;
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        [Header("MiniGame In Story")] [SerializeField]
        private SceneToLoad storySceneToLoad;
        [Header("MiniGame In Menu")] [SerializeField]
        private SceneToLoad miniGameSceneToLoad;

        private ChangeSceneData changeSceneData;
        private const string SceneDataPath = "Scene/ChangeSceneData";
        /// <summary>
        /// True from a win until the next level loads. TileWantMove ignores clicks while it is set.
        /// </summary>
        private bool waitToChangeLevel;
        /// <summary>
        /// Rebuilt by each Search. A cell is true when the flood from the inlet reached it.
        /// </summary>
        private bool[,] hasWater;
        /// <summary>
        /// Stops a second WinIEnumerator from starting while one is running. LoadPlumberLevel
        /// resets it.
        /// </summary>
        private bool isInWin;
        /// <summary>
        /// Scratch slot used by the swaps in TileWantMove.
        /// </summary>
        private MiniGamePlumberPipeScript tmp;

        /// <summary>
        /// Sets the singleton that pipe clicks go through, then builds level 0 (curLevel starts at
        /// 0), so the grid exists before the first LateUpdate positions it.
        /// </summary>
        private void Awake()
        {
            instance = this;
            LoadPlumberLevel(curLevel);
            changeSceneData = Resources.Load<ChangeSceneData>(SceneDataPath);
        }


        private void LateUpdate()
        {
            // Cell centres are rebuilt before the pipes are snapped to them.
            // FixPreferredTilePositions also reads pipe transforms, and at that point those still
            // hold the previous frame's snapped positions.
            FixPreferredTilePositions();
            FixTilePositions();
            curSolveTime += Time.deltaTime;
        }

        private void Start()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
            // Reports the story scene's game status first, then switches the current status to the
            // nested mini-game.
            GameStatusData.Instance.responseGameStatus.Invoke(storySceneToLoad.gameStatus, 0f);
            GameStatusData.Instance.CurrentGameStatus = GameStatus.NestedMiniGame;


            // Marks the configured mission as assigned the first time this game opens.
            if (!missionsSource.mission[(int)missionName].infoForMission.missionAssigned)
                missionsSource.mission[(int)missionName].infoForMission.missionAssigned = true;

            storySceneToLoad.SetNextSceneInformation(storySceneToLoad.nextScene, storySceneToLoad.comicName,
                storySceneToLoad.sceneToLoadAfterComic, storySceneToLoad.posToLoad);
            SetSceneToChange();
        }

        private void OnDrawGizmos()
        {
            DrawGroundOnGizmos();
        }

        private void Search()
        {
            hasWater = new bool[miniGamePlumberPipeScripts.GetLength(0), miniGamePlumberPipeScripts.GetLength(1)];

            int waterPlus_X = 0;
            int waterPlus_Y = 0;

            // Picks the entry direction from the side the inlet lies on. Left of the grid, water
            // enters cell (0, startY) only if that cell has a left gate, since startX = -1 gives
            // startX + 1 = 0. Right of the grid, the last column needs a right gate.
            if (startX < 0)
            {
                if (miniGamePlumberPipeScripts[startX + 1, startY].hasOpenGateInLeft)
                    waterPlus_X = 1;
            }
            else if (startX > hasWater.GetLength(0) - 1)
            {
                if (miniGamePlumberPipeScripts[startX - 1, startY].hasOpenGateInRight)
                    waterPlus_X = -1;
            }

            // Same rule for top and bottom. Above the grid (startY = -1), cell (startX, 0) must be
            // open upward; below it, the bottom row must be open downward.
            if (startY < 0)
            {
                if (miniGamePlumberPipeScripts[startX, startY + 1].hasOpenGateInUp)
                    waterPlus_Y = 1;
            }
            else if (startY > hasWater.GetLength(1) - 1)
            {
                if (miniGamePlumberPipeScripts[startX, startY - 1].hasOpenGateInDown)
                    waterPlus_Y = -1;
            }

            // Water flows only when exactly one offset was set. If neither offset was set, or both
            // were, hasWater stays all false.
            if (waterPlus_X == 0 || waterPlus_Y == 0)
            {
                if (waterPlus_X != 0 ^ waterPlus_Y != 0)
                {
                    SearchForSendWaterToAround(startX + waterPlus_X, startY + waterPlus_Y);
                }
            }

            // A win needs the cell beside the outlet to be wet and open toward the outlet. For
            // example, endX = 4 on a size-4 grid checks cell (3, endY) for a right gate. Each of
            // the four checks can set isWin on its own.
            bool isWin = false;
            if (endX < 0)
            {
                if (hasWater[endX + 1, endY])
                    if (miniGamePlumberPipeScripts[endX + 1, endY].hasOpenGateInLeft)
                        isWin = true;
            }
            else if (endX > miniGamePlumberPipeScripts.GetLength(0) - 1)
            {
                if (hasWater[endX - 1, endY])
                    if (miniGamePlumberPipeScripts[endX - 1, endY].hasOpenGateInRight)
                        isWin = true;
            }

            if (endY < 0)
            {
                if (hasWater[endX, endY + 1])
                    if (miniGamePlumberPipeScripts[endX, endY + 1].hasOpenGateInUp)
                        isWin = true;
            }
            else if (endY > miniGamePlumberPipeScripts.GetLength(1) - 1)
            {
                if (hasWater[endX, endY - 1])
                    if (miniGamePlumberPipeScripts[endX, endY - 1].hasOpenGateInDown)
                        isWin = true;
            }


            if (isWin)
            {
                // Without this guard, a click during the win sequence would start the coroutine
                // again. isInWin stays true until the next level loads.
                if (!isInWin)
                {
                    isInWin = true;
                    waitToChangeLevel = true;
                    StartCoroutine(WinIEnumerator());
                }
            }
        }

        /// <summary>
        /// Story mode and menu mode run the same steps and differ only in which max level they
        /// compare against. Time scale is restored to 1 before any waiting. On the last level the
        /// end sound plays to completion before the win popup is raised and the win status is
        /// stored; for example, maxLevel 3 with curLevel 3 qualifies, because 3 + 1 &gt; 3.
        /// </summary>
        private IEnumerator WinIEnumerator()
        {
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                Time.timeScale = 1f;
                winAudioSource.Play();
                if (curLevel + 1 > maxLevelInStoryMode)
                {
                    endAudioSource.Play();
                    yield return new WaitWhile(() => endAudioSource.isPlaying);
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0f);
                    changeSceneData.SetWinStatus(false, storySceneToLoad.missionHasDone);
                }
                // Cross-fade from the alphas set by LoadPlumberLevel. Each step, short wheat loses
                // 0.007 alpha and long wheat gains 0.01, so the loop runs about 143 steps before
                // short wheat reaches 0.
                while (shortWheatSpriteRenderer.color.a > 0)
                {
                    shortWheatSpriteRenderer.color += new Color(0f, 0f, 0f, -7f / 1000);
                    longWheatSpriteRenderer.color += new Color(0f, 0f, 0f, 10f / 1000);
                    yield return Yielding.Get(6f / 1000);
                }

                yield return Yielding.Get(.5f);
                waitToChangeLevel = false;
                // After the last level, curLevel exceeds the max, so no further level is loaded.
                curLevel++;
                if (curLevel <= maxLevelInStoryMode)
                {
                    LoadPlumberLevel(curLevel);
                }
            }
            else
            {
                // Mirrors the story branch but compares against maxLevelInMiniGameMode. The win
                // status still uses storySceneToLoad.missionHasDone.
                Time.timeScale = 1f;
                winAudioSource.Play();
                if (curLevel + 1 > maxLevelInMiniGameMode)
                {
                    endAudioSource.Play();
                    yield return new WaitWhile(() => endAudioSource.isPlaying);
                    GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.WinPopup, 0f);
                    changeSceneData.SetWinStatus(false, storySceneToLoad.missionHasDone);
                }
                while (shortWheatSpriteRenderer.color.a > 0)
                {
                    shortWheatSpriteRenderer.color += new Color(0f, 0f, 0f, -7f / 1000);
                    longWheatSpriteRenderer.color += new Color(0f, 0f, 0f, 10f / 1000);
                    yield return Yielding.Get(6f / 1000);
                }

                yield return Yielding.Get(.5f);
                waitToChangeLevel = false;
                curLevel++;
                if (curLevel <= maxLevelInMiniGameMode)
                {
                    LoadPlumberLevel(curLevel);
                }
            }
        }

        /// <summary>
        /// Depth-first flood fill. It marks the cell wet, then recurses into each in-grid neighbour
        /// whose facing gate matches this cell's open gate. An already wet cell returns at once,
        /// which keeps the recursion from cycling around loops of pipes. Up is y - 1 because row 0
        /// is the top of the grid.
        /// </summary>
        private void SearchForSendWaterToAround(int x, int y)
        {
            if (hasWater[x, y])
            {
                return;
            }

            hasWater[x, y] = true;

            if (miniGamePlumberPipeScripts[x, y].hasOpenGateInUp)
            {
                if (y > 0)
                {
                    if (miniGamePlumberPipeScripts[x, y - 1].hasOpenGateInDown)
                    {
                        SearchForSendWaterToAround(x, y - 1);
                    }
                }
            }

            if (miniGamePlumberPipeScripts[x, y].hasOpenGateInRight)
            {
                if (x < miniGamePlumberPipeScripts.GetLength(0) - 1)
                {
                    if (miniGamePlumberPipeScripts[x + 1, y].hasOpenGateInLeft)
                    {
                        SearchForSendWaterToAround(x + 1, y);
                    }
                }
            }

            if (miniGamePlumberPipeScripts[x, y].hasOpenGateInDown)
            {
                if (y < miniGamePlumberPipeScripts.GetLength(1) - 1)
                {
                    if (miniGamePlumberPipeScripts[x, y + 1].hasOpenGateInUp)
                    {
                        SearchForSendWaterToAround(x, y + 1);
                    }
                }
            }

            if (miniGamePlumberPipeScripts[x, y].hasOpenGateInLeft)
            {
                if (x > 0)
                {
                    if (miniGamePlumberPipeScripts[x - 1, y].hasOpenGateInRight)
                    {
                        SearchForSendWaterToAround(x - 1, y);
                    }
                }
            }
        }

        /// <summary>
        /// Called by a clicked pipe with its grid cell. A type-6 tile never moves. Other tiles try
        /// their neighbours in the order up, right, down, left, and only the first type-5 neighbour
        /// swaps places with the clicked tile. The array slots and each tile's stored x and y are
        /// updated here; the on-screen move happens when the next LateUpdate snaps tiles to their
        /// cells. Search reruns after every accepted click, whether or not a tile moved. Clicks are
        /// ignored while a level change is pending.
        /// </summary>
        public void TileWantMove(int x, int y)
        {
            if (!waitToChangeLevel)
            {
                bool hasMoved = false;
                if (miniGamePlumberPipeScripts[x, y].tileType == 6)
                {
                    return;
                }

                if (y > 0)
                {
                    if (miniGamePlumberPipeScripts[x, y - 1].tileType == 5)
                    {
                        // tmp is the type-5 neighbour. After the swap it sits at (x, y), and it
                        // plays its own move sound.
                        tmp = miniGamePlumberPipeScripts[x, y - 1];
                        miniGamePlumberPipeScripts[x, y - 1] = miniGamePlumberPipeScripts[x, y];
                        miniGamePlumberPipeScripts[x, y] = tmp;
                        miniGamePlumberPipeScripts[x, y - 1].x = x;
                        miniGamePlumberPipeScripts[x, y - 1].y = y - 1;
                        miniGamePlumberPipeScripts[x, y].x = x;
                        miniGamePlumberPipeScripts[x, y].y = y;
                        hasMoved = true;
                        tmp.OnMoved();
                    }
                }

                if (x < size - 1)
                {
                    if (!hasMoved)
                    {
                        if (miniGamePlumberPipeScripts[x + 1, y].tileType == 5)
                        {
                            tmp = miniGamePlumberPipeScripts[x + 1, y];
                            miniGamePlumberPipeScripts[x + 1, y] = miniGamePlumberPipeScripts[x, y];
                            miniGamePlumberPipeScripts[x, y] = tmp;
                            miniGamePlumberPipeScripts[x + 1, y].x = x + 1;
                            miniGamePlumberPipeScripts[x + 1, y].y = y;
                            miniGamePlumberPipeScripts[x, y].x = x;
                            miniGamePlumberPipeScripts[x, y].y = y;
                            hasMoved = true;
                            tmp.OnMoved();
                        }
                    }
                }

                if (y < size - 1)
                {
                    if (!hasMoved)
                    {
                        if (miniGamePlumberPipeScripts[x, y + 1].tileType == 5)
                        {
                            tmp = miniGamePlumberPipeScripts[x, y + 1];
                            miniGamePlumberPipeScripts[x, y + 1] = miniGamePlumberPipeScripts[x, y];
                            miniGamePlumberPipeScripts[x, y] = tmp;
                            miniGamePlumberPipeScripts[x, y + 1].x = x;
                            miniGamePlumberPipeScripts[x, y + 1].y = y + 1;
                            miniGamePlumberPipeScripts[x, y].x = x;
                            miniGamePlumberPipeScripts[x, y].y = y;
                            hasMoved = true;
                            tmp.OnMoved();
                        }
                    }
                }

                if (x > 0)
                {
                    if (!hasMoved)
                    {
                        if (miniGamePlumberPipeScripts[x - 1, y].tileType == 5)
                        {
                            tmp = miniGamePlumberPipeScripts[x - 1, y];
                            miniGamePlumberPipeScripts[x - 1, y] = miniGamePlumberPipeScripts[x, y];
                            miniGamePlumberPipeScripts[x, y] = tmp;
                            miniGamePlumberPipeScripts[x - 1, y].x = x - 1;
                            miniGamePlumberPipeScripts[x - 1, y].y = y;
                            miniGamePlumberPipeScripts[x, y].x = x;
                            miniGamePlumberPipeScripts[x, y].y = y;
                            hasMoved = true;
                            tmp.OnMoved();
                        }
                    }
                }

                Search();
            }
        }

        /// <summary>
        /// Resets the win state and the wheat alphas, then reads size, inlet, outlet and the tile
        /// list for levelIndex from the JSON text, which is parsed again on every call. The old
        /// pipes are destroyed before the array is replaced.
        /// </summary>
        private void LoadPlumberLevel(int levelIndex)
        {
            isInWin = false;
            shortWheatSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
            longWheatSpriteRenderer.color = new Color(1f, 1f, 1f, 0f);
            JSONNode json = JSON.Parse(plumberLevelsJsonText.text);
            size = json["plumberLevels"][levelIndex]["size"].AsInt;
            startX = json["plumberLevels"][levelIndex]["startX"].AsInt;
            startY = json["plumberLevels"][levelIndex]["startY"].AsInt;
            endX = json["plumberLevels"][levelIndex]["endX"].AsInt;
            endY = json["plumberLevels"][levelIndex]["endY"].AsInt;
            TileContent[] tileContents = new TileContent[json["plumberLevels"][levelIndex]["tiles"].Count];
            for (int i = 0; i < json["plumberLevels"][levelIndex]["tiles"].Count; i++)
            {
                tileContents[i] = new TileContent(
                    json["plumberLevels"][levelIndex]["tiles"][i]["type"].AsInt,
                    json["plumberLevels"][levelIndex]["tiles"][i]["x"].AsInt,
                    json["plumberLevels"][levelIndex]["tiles"][i]["y"].AsInt,
                    json["plumberLevels"][levelIndex]["tiles"][i]["rotateState"].AsInt);
            }

            if (miniGamePlumberPipeScripts != null)
                if (miniGamePlumberPipeScripts.Length > 0)
                {
                    for (int i = 0; i < miniGamePlumberPipeScripts.GetLength(0); i++)
                    {
                        for (int j = 0; j < miniGamePlumberPipeScripts.GetLength(1); j++)
                        {
                            Destroy(miniGamePlumberPipeScripts[i, j].gameObject);
                        }
                    }
                }

            miniGamePlumberPipeScripts = new MiniGamePlumberPipeScript[size, size];

            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    bool isSet = false;
                    for (int i = 0; i < tileContents.Length; i++)
                    {
                        // Each cell takes the prefab of the tile listed at its coordinates. If two
                        // entries share a cell, the last matching entry is the one that ends up in
                        // the array.
                        if (x == tileContents[i].x)
                            if (y == tileContents[i].y)
                            {
                                miniGamePlumberPipeScripts[x, y] =
                                    Instantiate(prefabMiniGamePlumberPipeScripts[tileContents[i].type]);
                                // rotateNumber is set right after Instantiate and before the
                                // pipe's Start runs, so SetTileType applies this rotation.
                                miniGamePlumberPipeScripts[x, y].rotateNumber = tileContents[i].rotateState;
                                isSet = true;
                            }
                    }

                    if (!isSet)
                    {
                        miniGamePlumberPipeScripts[x, y] = Instantiate(prefabMiniGamePlumberPipeScripts[0]);
                    }

                    miniGamePlumberPipeScripts[x, y].x = x;
                    miniGamePlumberPipeScripts[x, y].y = y;
                }
            }

            // The border scales linearly with grid size at 0.1875 per cell, giving 0.75 for a 4 ×
            // 4 grid.
            borderGameObject.transform.localScale = new Vector3(0.1875f * size, 0.1875f * size, 1f);
        }

        /// <summary>
        /// Lays cell centres out around this object's position, with x growing right and y growing
        /// down. With tileSize 1 and size 4, column 0 sits at -1.5 and column 3 at +1.5; row 0 sits
        /// at +1.5 (top) and row 3 at -1.5.
        /// </summary>
        private void FixPreferredTilePositions()
        {
            tilePositions = null;
            tilePositions = new Vector3[size, size];
            for (var x = 0; x < size; x++)
            {
                for (var y = 0; y < size; y++)
                {
                    Vector3 position = transform.position;
                    var positionX = position.x + (tileSize * x + (tileSize / 2));
                    positionX -= (tileSize / 2) * size;
                    var positionY = position.y - (tileSize * y + (tileSize / 2));
                    positionY += (tileSize / 2) * size;
                    tilePositions[x, y] = new Vector3(
                        positionX,
                        positionY,
                        position.z
                    );
                }
            }

            // Moves the inlet line onto the first pipe's row or column and hides the other inlet
            // line. Left takes priority when startX < 0.
            if (startX < 0)
            {
                Vector3 position = leftInputLineGameObject.transform.position;
                position = new Vector3(position.x, miniGamePlumberPipeScripts[0, startY].gameObject.transform.position.y,
                    position.z);
                leftInputLineGameObject.transform.position = position;
                if (!leftInputLineGameObject.activeSelf)
                    leftInputLineGameObject.SetActive(true);
                if (topInputLineGameObject.activeSelf)
                    topInputLineGameObject.SetActive(false);
            }
            else if (startY < 0)
            {
                Vector3 position = topInputLineGameObject.transform.position;
                topInputLineGameObject.transform.position = new Vector3(
                    miniGamePlumberPipeScripts[startX, 0].gameObject.transform.position.x, position.y, position.z);
                if (leftInputLineGameObject.activeSelf)
                    leftInputLineGameObject.SetActive(false);
                if (!topInputLineGameObject.activeSelf)
                    topInputLineGameObject.SetActive(true);
            }

            // The outlet line follows the same rule. Right of the grid it takes the y of row endY;
            // below the grid it takes the x of column endX.
            if (endX >= size)
            {
                Vector3 position = rightExportLineGameObject.transform.position;
                position = new Vector3(position.x, miniGamePlumberPipeScripts[0, endY].gameObject.transform.position.y,
                    position.z);
                rightExportLineGameObject.transform.position = position;
                if (!rightExportLineGameObject.activeSelf)
                    rightExportLineGameObject.SetActive(true);
                if (bottomExportLineGameObject.activeSelf)
                    bottomExportLineGameObject.SetActive(false);
            }
            else if (endY >= size)
            {
                Vector3 position = bottomExportLineGameObject.transform.position;
                position = new Vector3(miniGamePlumberPipeScripts[endX, 0].gameObject.transform.position.x, position.y,
                    position.z);
                bottomExportLineGameObject.transform.position = position;
                if (rightExportLineGameObject.activeSelf)
                    rightExportLineGameObject.SetActive(false);
                if (!bottomExportLineGameObject.activeSelf)
                    bottomExportLineGameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Snaps each pipe to the cell that matches its array slot, which is what makes a swap from
        /// TileWantMove visible. Returns early when no grid exists yet.
        /// </summary>
        private void FixTilePositions()
        {
            if (miniGamePlumberPipeScripts == null)
            {
                return;
            }

            for (var x = 0; x < size; x++)
            {
                for (var y = 0; y < size; y++)
                {
                    miniGamePlumberPipeScripts[x, y].transform.position = tilePositions[x, y];
                }
            }
        }

        /// <summary>
        /// Scene-view grid outline with size + 1 horizontal and size + 1 vertical lines, spaced
        /// tileSize apart and centred on this object. A size-4 grid draws 5 lines of each kind,
        /// spanning -2 to +2.
        /// </summary>
        private void DrawGroundOnGizmos()
        {
            Gizmos.color = Color.blue;
            for (var i = 0; i < size + 1; i++)
            {
                Vector2 position = transform.position;
                var startX = position.x;
                var endX = position.x + (tileSize * size);
                var startY = position.y + (tileSize * i);
                var endY = position.y + (tileSize * i);
                startX -= (tileSize * size) / 2;
                endX -= (tileSize * size) / 2;
                startY -= (tileSize * size) / 2;
                endY -= (tileSize * size) / 2;
                Gizmos.DrawLine(new Vector2(startX, startY), new Vector2(endX, endY));
                startX = position.x + (tileSize * i);
                endX = position.x + (tileSize * i);
                startY = position.y;
                endY = position.y + (size * tileSize);
                startX -= (tileSize * size) / 2;
                endX -= (tileSize * size) / 2;
                startY -= (tileSize * size) / 2;
                endY -= (tileSize * size) / 2;
                Gizmos.DrawLine(new Vector2(startX, startY), new Vector2(endX, endY));
            }

            // This also overwrites tilePositions whenever gizmos draw.
            FixTilePositionsGizmos();
        }

        /// <summary>
        /// Repeats the cell-centre layout of FixPreferredTilePositions and marks each centre with a
        /// sphere: green at (0, 0), gray at (1, 1) and red everywhere else.
        /// </summary>
        private void FixTilePositionsGizmos()
        {
            tilePositions = null;
            tilePositions = new Vector3[size, size];
            for (var x = 0; x < size; x++)
            {
                for (var y = 0; y < size; y++)
                {
                    Vector3 position = transform.position;
                    var positionX = position.x + (tileSize * x + (tileSize / 2));
                    positionX -= (tileSize / 2) * size;
                    var positionY = position.y - (tileSize * y + (tileSize / 2));
                    positionY += (tileSize / 2) * size;
                    tilePositions[x, y] = new Vector3(
                        positionX,
                        positionY,
                        position.z
                    );
                    switch (x)
                    {
                        case 0:

                            switch (y)
                            {
                                case 0:
                                    Gizmos.color = Color.green;
                                    break;
                                default:
                                    Gizmos.color = Color.red;
                                    break;
                            }

                            break;
                        case 1:
                            switch (y)
                            {
                                case 1:
                                    Gizmos.color = Color.gray;
                                    break;
                                default:
                                    Gizmos.color = Color.red;
                                    break;
                            }

                            break;
                        default:
                            Gizmos.color = Color.red;
                            break;
                    }

                    Gizmos.DrawSphere(tilePositions[x, y], 0.3f);
                }
            }
        }

        /// <summary>
        /// Registers the next scene through changeSceneData. It uses the story scene's nextScene
        /// normally, and the menu scene's nextScene when the player came from the mini-game menu.
        /// </summary>
        private void SetSceneToChange()
        {
            if (!PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                changeSceneData.sceneToChange.Invoke((int)storySceneToLoad.nextScene);
            }
            else
            {
                changeSceneData.sceneToChange.Invoke((int)miniGameSceneToLoad.nextScene);
            }
        }
    }
}
