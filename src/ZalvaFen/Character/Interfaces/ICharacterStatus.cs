/*
 * Notifies listeners with a character's new state name on each change.
 */
using System;

namespace ZalvaFen.Character.Interfaces
{
    public interface ICharacterStatus
    {
        event Action<string> OnStateChange;
    }
}
