/*
 * Season-two version of SceneToLoad: the same transition fields plus a season and a season-two
 * mission to mark done. SetNextSceneInformation writes the transition into PlayerPrefsManager and
 * behaves exactly as the season-one record does.
 */
using ZalvaFen.Managers;
using static ZalvaFen.MissionAndItems.Season2Missions;
using UnityEngine;

namespace ZalvaFen.Scene
{
    [System.Serializable]
    public class Season2SceneToLoad
    {
        [Tooltip("CurrentSceneName")] public ScenesList currentScene;
        [Tooltip("Is next Scene Has Comic")] public bool isNextSceneComic;
        [Tooltip("Next Scene To loading")] public ScenesList nextScene;
        [Tooltip("Next Comic To loading")] public ComicList comicName;
        [Tooltip("Next Scene To load after Comic Show")] public ScenesList sceneToLoadAfterComic;
        [Tooltip("Next Position character have to load")] public ScenePos posToLoad;
        [Tooltip("Current MiniGame is Nested")] public GameStatus gameStatus;
        [Tooltip("Delay Time To Load Next Scene")] public float delayTime;

        [Tooltip("After Select this Option mission will Done ")]
        public bool afterSelectMissionWillDone;

        public Season season;
        public S2MissionName s2MissionHasDone;

        /// <summary>
        /// Always saves currentScene; the next-scene data is saved only while the game is InGame,
        /// MiniGame or OptionPopupMode. The next scene comes from the field, while the comic, the
        /// after-comic scene and the position come from the arguments.
        /// </summary>
        public void SetNextSceneInformation(ScenesList loadedScene, ComicList loadedComic,
            ScenesList loadedSceneAfterComic, ScenePos loadedPos)
        {
            PlayerPrefsManager.SetCurrentScene((int) currentScene);
            if (GameStatusData.Instance.StatusOfGame == GameStatus.InGame ||
                GameStatusData.Instance.StatusOfGame == GameStatus.MiniGame||
                GameStatusData.Instance.StatusOfGame == GameStatus.OptionPopupMode)
            {
                if (isNextSceneComic)
                {
                    // SetNextScene runs twice in this branch, first with nextScene and then with
                    // loadedSceneAfterComic, so the after-comic scene is the last value written.
                    PlayerPrefsManager.SetNextScene((int) nextScene);
                    PlayerPrefsManager.SetNextComic((int) loadedComic);
                    PlayerPrefsManager.SetNextScene((int) loadedSceneAfterComic);
                    PlayerPrefsManager.SetCharacterPos((int) loadedPos);
                }
                else
                {
                    PlayerPrefsManager.SetNextScene((int) nextScene);
                    PlayerPrefsManager.SetCharacterPos((int) loadedPos);
                }
            }
        }
    }
}
