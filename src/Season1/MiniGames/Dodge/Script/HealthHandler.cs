/*
 * Shared channel for health changes in the dodge run. Instance is set in Awake, so HealthBar and
 * DogeCharacterMove can subscribe to healthAction in their Start methods.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Dodge.Script
{
    public class HealthHandler : MonoBehaviour
    {
        public static HealthHandler Instance { get; set; }
        public UnityAction<int> healthAction;

        private void Awake()
        {
            Instance = this;
        }
    }
}
