/*
 * Keeps an inspector-assigned BoxCollider2D reference next to a public method whose body performs
 * no work.
 */
using UnityEngine;

namespace Season2.MiniGames.CoolerChannel.Script
{
    public class ColliderSize : MonoBehaviour
    {
        [SerializeField] private BoxCollider2D boxCollider2D;

        public void ChangeColliderSize()
        {
        }
    }
}
