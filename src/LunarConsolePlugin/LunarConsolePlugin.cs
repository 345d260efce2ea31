/*
 * Declares the console's shared types: variable value kinds, variable flags, the open gesture, and
 * exception warning modes. Also declares a callback for variable changes and internal
 * native-message callbacks, which take either a raw string or key/value data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// native plugin interface
namespace LunarConsolePlugin
{
    public enum CVarType
    {
        Boolean     = 0,
        Integer     = 1,
        Float       = 2,
        String      = 3
    }

    /// <summary>
    /// Flag values are 1 &lt;&lt; 1 = 2 and 1 &lt;&lt; 2 = 4, and bit 1 is left unused. Hidden |
    /// NoArchive therefore equals 6.
    /// </summary>
    [Flags]
    public enum CFlags
    {
        None        = 0,
        Hidden      = 1 << 1,
        NoArchive   = 1 << 2
    }

    public enum Gesture
    {
        None        = 0,
        SwipeDown   = 1
    }

    public enum ExceptionWarningDisplayMode
    {
        None        = 0,
        Errors      = 1,
        Exceptions  = 2,
        /// <summary>
        /// All is 3, numerically Errors + Exceptions, although this enum is not marked [Flags].
        /// </summary>
        All         = 3
    }
    
    public delegate void CVarChangedDelegate(CVar cvar);

    internal delegate void LunarConsoleNativeMessageCallback(string message);

    internal delegate void LunarConsoleNativeMessageHandler(IDictionary<string, string> data);
}
