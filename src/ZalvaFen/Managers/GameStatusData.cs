/*
 * Holds shared game state as a ScriptableObject singleton: the current status, the status to
 * resume after pausing, the season and the difficulty. Instance returns an already-loaded asset of
 * this type, or else creates a blank one in memory. OnEnable subscribes the setters to
 * responseGameStatus and responseToSeason, so invoking either delegate updates StatusOfGame or
 * Season; other code may add further handlers to the same delegates.
 */
using System.Linq;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.Managers
{
    [CreateAssetMenu(fileName = "GameStatusData", menuName = "Data/Manager/GameStatus")]
    public class GameStatusData : ScriptableObject
    {
        private static GameStatusData instance;

        public delegate void GameStatusResponse(GameStatus status, float time = 0f);

        public GameStatusResponse responseGameStatus;
        public UnityAction<Season> responseToSeason;

        public static GameStatusData Instance
        {
            get
            {
                if (!instance)
                {
                    // FindObjectsOfTypeAll also returns assets that are loaded but not placed in a
                    // scene, so an existing asset is reused.
                    instance = Resources.FindObjectsOfTypeAll<GameStatusData>().FirstOrDefault();
                }

                if (!instance)
                {
                    // A created instance starts with default values and is not saved as an asset.
                    instance = CreateInstance<GameStatusData>();
                }

                return instance;
            }
        }

        private void OnEnable()
        {
            responseGameStatus += SetGameStatus;
            responseToSeason += SetSeasonStatus;
        }

        public Season Season { get; private set; }
        public GameStatus StatusOfGame { get; set; }
        /// <summary>
        /// Status to return to when leaving the pause popup; InputManager writes it before pausing.
        /// </summary>
        public GameStatus CurrentGameStatus { get; set; }

        private void SetGameStatus(GameStatus status, float time)
        {
            StatusOfGame = status;
        }

        private void SetSeasonStatus(Season season)
        {
            Season = season;
        }

        public DifficultyOfGame GameDifficulty { get; set; }
    }
}
