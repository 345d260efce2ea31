/*
 * Names seven audio mixer groups, from ambiance through music to the main effects.
 */
namespace ZalvaFen.Scene
{
    public enum MixerGroups
    {
        Ambiance,
        Background,
        Dialog,
        Music,
        CharacterFx,
        ItemFx,
        MainFx
    }
}
