/*
 * Declares a predicate over types and the argument kinds a persistent listener accepts.
 */
using System;
using UnityEngine;

namespace LunarConsolePluginInternal
{
    using Type = System.Type;
    
    public delegate bool ReflectionTypeFilter( Type type );

    public enum LunarPersistentListenerMode
    {
        Void,
        Bool,
        Int,
        Float,
        String,
        Object
    }
}
