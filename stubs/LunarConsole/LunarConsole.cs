/*
 * Stand-in of the Lunar mobile console's classes (outside library) that the plugin's own files
 * name as types only: a console variable, the registry and a console action. Nothing uses them.
 */
namespace LunarConsolePlugin
{
    public class CVar
    {
    }
}

namespace LunarConsolePluginInternal
{
    public class CRegistry
    {
    }

    public class CAction
    {
    }
}
