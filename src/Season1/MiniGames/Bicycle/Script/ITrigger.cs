/*
 * Declares a racer's surroundings: four BicycleLookAround points, top, front, down and back, set
 * through InitPoints. Also holds the position and speed interfaces set through InitInterfaces, and
 * RacerReaction for responding.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public interface ITrigger
    {
        void InitPoints(BicycleLookAround top, BicycleLookAround front,
            BicycleLookAround down, BicycleLookAround back);
        void RacerReaction();
        BicycleLookAround TopPoint { get; }
        BicycleLookAround FrontPoint { get; }
        BicycleLookAround DownPoint { get; }
        BicycleLookAround BackPoint { get; }
        IChangePosition ChangePosition { get; }
        ISpeed Speed { get; }
        void InitInterfaces(IChangePosition changePosition, ISpeed speed);
    }
}
