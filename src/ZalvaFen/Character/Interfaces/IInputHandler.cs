/*
 * Holds a movement target and announces when it is changed.
 */
using System;
using UnityEngine;

namespace ZalvaFen.Character.Interfaces
{
    public interface IInputHandler
    {
        Vector2 Target { get; set; }
        event Action OnTargetChange;
    }
}
