/*
 * Tooth states are 0 to 2, and White is the default value.
 */
namespace Season2.MiniGames.Dentist.Script
{
    public enum ToothTypes
    {
        White = 0,
        Yellow = 1,
        Tartar = 2,
    }
}
