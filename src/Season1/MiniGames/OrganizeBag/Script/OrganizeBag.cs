/*
 * Checks which items lie in the bag. Every physics step it tests each item collider's bounds
 * against the bag's and passes the result to the trigger at the same position in items.
 * CheckItemsInBag reports whether all of them are placed correctly.
 */
using UnityEngine;

namespace Season1.MiniGames.OrganizeBag.Script
{
    public class OrganizeBag : MonoBehaviour
    {
        /// <summary>
        /// Paired by index with itemsCollider2D, so it must be at least as long.
        /// </summary>
        [SerializeField] private OrganizeBagCheckTrigger[] items;
        public Collider2D[] itemsCollider2D;
        private Collider2D bagColliders2D;
        
        private void Start()
        {
            bagColliders2D = GetComponent<Collider2D>();
        }

        public bool CheckItemsInBag()
        {
            foreach (var item in items)
            {
                // Returns true for an empty list.
                if (!item.correctPosition) return false;
            }

            return true;
        }
        
        private void FixedUpdate()
        {
            GetInside();
        }
        
        private void GetInside()
        {
            for (var i = 0; i < itemsCollider2D.Length; i++)
            {
                var item = itemsCollider2D[i];
                //X
                if (item.bounds.min.x > bagColliders2D.bounds.min.x &&
                    item.bounds.max.x < bagColliders2D.bounds.max.x &&
                    //Y
                    item.bounds.min.y > bagColliders2D.bounds.min.y &&
                    item.bounds.max.y < bagColliders2D.bounds.max.y)
                {
                    items[i].CheckInBag(true);
                }
                else
                {
                    items[i].CheckInBag(false);
                }
            }
        }
    }
}
