/*
 * Speeds of an AI racer for each difficulty: index 0 Easy, 1 Normal, 2 Hard.
 */
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    [CreateAssetMenu(fileName = "SpeedData", menuName = "Data/MiniGame/BicycleSpeedData")]
    public class SpeedData : ScriptableObject
    {
        public float[] minSpeed;
        public float[] maxSpeed;
        public float[] reduceSpeed;
    }
}
