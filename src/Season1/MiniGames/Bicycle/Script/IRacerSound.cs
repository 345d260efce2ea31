/*
 * Declares a racer's sound control. The same riding and idle flags appear as in animation, plus
 * ShowParticle and a settable sound callback.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Bicycle.Script
{
    public interface IRacerSound
    {
        void SetRacerSound();      
      
        bool Ridding { get; set; }
        bool FastRidding { get; set; }
        bool Idle { get; set; }
        bool Wait { get; set; }
        bool ShowParticle { get; set; }
        UnityAction SoundAction { get; set; }
    }
}
