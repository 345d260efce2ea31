/*
 * Declares the observer interface a console registry notifies: actions can be registered or
 * unregistered, and variables can be registered or updated. Each call passes the registry as well.
 * No variable-unregistered callback exists. Two predicates select reflected methods and registered
 * actions.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using CVarDict = System.Collections.Generic.Dictionary<string, LunarConsolePlugin.CVar>;
using ActionDict = System.Collections.Generic.Dictionary<string, LunarConsolePluginInternal.CAction>;

namespace LunarConsolePluginInternal
{
    using CVar = LunarConsolePlugin.CVar;

    public interface ICRegistryDelegate
    {
        void OnActionRegistered( CRegistry registry, CAction action );

        void OnActionUnregistered( CRegistry registry, CAction action );

        void OnVariableRegistered( CRegistry registry, CVar cvar );

        void OnVariableUpdated( CRegistry registry, CVar cvar );
    }

    /// <summary>
    /// Returning true keeps the method and returning false skips it.
    /// </summary>
    public delegate bool ListMethodsFilter( MethodInfo method );

    internal delegate bool CActionFilter( CAction action );
}
