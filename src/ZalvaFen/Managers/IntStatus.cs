/*
 * Integer constants for an off or on flag: 0 and 1.
 */
namespace ZalvaFen.Managers
{
    public static class IntStatus
    {
        public const int OFF = 0;
        public const int ON = 1;
    }
}
