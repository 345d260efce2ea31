/*
 * Season-two counterpart that passes animation state names to listeners.
 */
using System;

namespace ZalvaFen.Character
{
    public interface Season2ICharacterStatus
    {
        event Action<string> OnAnimationChange;
    }
}
