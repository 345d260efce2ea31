/*
 * Flips one of two characters horizontally when this component is enabled, and optionally again
 * when it is disabled, by multiplying the x of its local scale by -direction.x. With directChange
 * off, which character is flipped depends on where the player stands, and nothing is flipped
 * unless firstCharacter lies left of secondCharacter. With directChange on, firstCharacter is
 * always flipped, whatever the positions. OnDisable makes the same choice from the positions at
 * that moment, but only when returnDirection is set.
 */
using ZalvaFen.Scene;
using UnityEngine;

namespace ZalvaFen.Character
{
    public class Season2ChangeCharacterDirection : MonoBehaviour
    {
        public bool directChange;
        public bool returnDirection;
        public Transform firstCharacter;
        public Transform secondCharacter;
        /// <summary>
        /// Only direction.x is read. Example: with direction.x = 1 a scale x of 2 becomes -2 on
        /// enable and 2 again on disable. With direction.x = -1 the scale x is unchanged.
        /// </summary>
        public Vector3   direction;
        
        
        private Transform characterTransform;
        private Vector3 localScale;
        
        private void OnEnable()
        {
            if (!directChange)
            {
                // Player left of the first character while the pair is ordered first-then-second:
                // the first character is flipped. A player between the two, or a pair in the other
                // order, matches neither test and flips nothing.
                if (firstCharacter.transform.position.x < secondCharacter.transform.position.x &&
                    Season2Player.Instance.transform.position.x < firstCharacter.transform.position.x)
                {
                    characterTransform = firstCharacter.transform;
                    localScale         = characterTransform.localScale;
                    // z is forced to 1 rather than kept, and y is kept as it was.
                    localScale         = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                    characterTransform.localScale = localScale;
                    return;
                }
                // Player right of the second character: the second character is flipped instead.
                if (firstCharacter.transform.position.x < secondCharacter.transform.position.x &&
                    Season2Player.Instance.transform.position.x > secondCharacter.transform.position.x)
                {
                    characterTransform = secondCharacter.transform;
                    localScale         = characterTransform.localScale;
                    localScale         = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                    characterTransform.localScale = localScale;
                    return;
                }
            }
            else
            {
                characterTransform = firstCharacter.transform;
                localScale         = characterTransform.localScale;
                localScale         = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                characterTransform.localScale = localScale;
            }
        }
        private void OnDisable()
        {
            // Without returnDirection the flip made on enable stays after the object is disabled.
            if(!returnDirection)
                return;
            
            if (!directChange)
            {
                // The player positions are read again here, so if the player has moved since
                // OnEnable a different character, or none, may be flipped back.
                if (firstCharacter.transform.position.x < secondCharacter.transform.position.x &&
                    Season2Player.Instance.transform.position.x < firstCharacter.transform.position.x)
                {
                    characterTransform = firstCharacter.transform;
                    localScale         = characterTransform.localScale;
                    localScale         = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                    characterTransform.localScale = localScale;
                }
                if (firstCharacter.transform.position.x < secondCharacter.transform.position.x &&
                    Season2Player.Instance.transform.position.x > secondCharacter.transform.position.x)
                {
                    characterTransform = secondCharacter.transform;
                    localScale         = characterTransform.localScale;
                    localScale         = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                    characterTransform.localScale = localScale;
                    return;
                }
            }
            else
            {
                characterTransform = firstCharacter.transform;
                localScale         = characterTransform.localScale;
                localScale         = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                characterTransform.localScale = localScale;
            }
        }

    }
}
