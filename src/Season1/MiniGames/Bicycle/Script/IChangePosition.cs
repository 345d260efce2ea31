/*
 * Declares a racer's lane moves, its lane index, DogeSpeed and transform.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public interface IChangePosition
    {
        void Dodge();
        void GoUp();
        void GoDown();
        float DogeSpeed { get; }
        Transform Character { get; }
        int LineIndex{ get; }


    }
}
