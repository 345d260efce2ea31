/*
 * Colours one bag item by its state. It is half-transparent when outside, white when in the bag
 * with nothing overlapping, and red when it overlaps another OrganizeBagItem. correctPosition,
 * read by the bag check, is true only in the white state.
 */
using UnityEngine;

namespace Season1.MiniGames.OrganizeBag.Script
{
    public class OrganizeBagCheckTrigger : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer spriteRenderer;

        [SerializeField] private GameObject shadow;

        public bool hitOther;
        public bool correctPosition;
        private void Start()
        {
            // Items start half-transparent until the first bag check.
            spriteRenderer.color = new Color(1, 1, 1, 0.5f);
        }

        public void CheckInBag(bool isInBag)
        {
            // The shadow is hidden on every check.
            shadow.SetActive(false);
            //Outside
            if (!hitOther && !isInBag)
            {
                spriteRenderer.color = new Color(1, 1, 1, 0.5f);
                correctPosition = false;
            }

            //Inside
            if (!hitOther && isInBag)
            {
                correctPosition = true;

                spriteRenderer.color = Color.white;
            }

            //conflict
            if (hitOther && isInBag)
            {
                correctPosition = false;

                spriteRenderer.color = Color.red;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<OrganizeBagItem>())
            {
                hitOther = true;
                spriteRenderer.color = Color.red;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.GetComponent<OrganizeBagItem>())
            {
                hitOther = false;

                // On leaving an overlap, the colour returns to the last bag result.
                if (correctPosition)
                {
                    spriteRenderer.color = Color.white;
                }
                else
                {
                    spriteRenderer.color = new Color(1, 1, 1, 0.5f);
                }
            }
        }
    }
}
