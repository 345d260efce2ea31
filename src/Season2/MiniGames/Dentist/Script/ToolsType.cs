/*
 * Tool kinds start at 1, so default(ToolsType), which is 0, names no tool.
 */
namespace Season2.MiniGames.Dentist.Script
{
    public enum ToolsType
    {
        Salt = 1,
        ToothBrash = 2,
        Oil = 3,
        Water = 4,
    }
}
