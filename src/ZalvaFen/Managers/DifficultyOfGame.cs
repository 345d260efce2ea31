/*
 * Three difficulty levels, Easy, Normal and Hard, with values 0 to 2.
 */
namespace ZalvaFen.Managers
{
    public enum DifficultyOfGame
    {
        Easy,
        Normal,
        Hard
    }
}
