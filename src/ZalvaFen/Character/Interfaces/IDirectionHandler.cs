/*
 * Turns a character to face a given target position.
 */
using UnityEngine;

namespace ZalvaFen.Character.Interfaces
{
    public interface IDirectionHandler
    {
        void ChangeDirection(Vector3 target);
    }
}
