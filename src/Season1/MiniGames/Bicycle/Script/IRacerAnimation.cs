/*
 * Declares a racer's animation control. Ridding, FastRidding, Idle and Wait flags sit beside
 * SetRacerAnimation, a settable callback and sorting-layer switching.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Bicycle.Script
{
    public interface IRacerAnimation
    {
        void SetRacerAnimation();
        void ChangeSortingLayer(int layerIndex);
        bool Ridding { get; set; }
        bool FastRidding { get; set; }
        bool Idle { get; set; }
        bool Wait { get; set; }
        UnityAction AnimationAction { get; set; }
    }
}
