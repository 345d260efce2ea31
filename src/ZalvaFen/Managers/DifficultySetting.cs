/*
 * Picks the game difficulty from the stored age: under 9 is Easy, 9 to 11 is Normal, and 12 or
 * more is Hard, so an age of 11 gives Normal.
 */
namespace ZalvaFen.Managers
{
    public abstract class DifficultySetting
    {
        public static void SetGameDifficulty()
        {
            if (PlayerPrefsManager.GetAge() < 9)
            {
                GameStatusData.Instance.GameDifficulty = DifficultyOfGame.Easy;
            }

            if (PlayerPrefsManager.GetAge() >= 9 && PlayerPrefsManager.GetAge() < 12)
            {
                GameStatusData.Instance.GameDifficulty = DifficultyOfGame.Normal;
            }

            if (PlayerPrefsManager.GetAge() >= 12)
            {
                GameStatusData.Instance.GameDifficulty = DifficultyOfGame.Hard;
            }
        }
    }
}
