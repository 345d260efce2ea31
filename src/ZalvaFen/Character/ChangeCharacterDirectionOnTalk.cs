/*
 * Mirrors the horizontal scale of one of two characters when this component is enabled, and
 * mirrors it again when it is disabled, so that during a talk the outer character turns toward the
 * player. It acts only when firstCharacter is left of secondCharacter: if the player is left of
 * firstCharacter, firstCharacter flips, and if the player is right of secondCharacter,
 * secondCharacter flips. Each flip multiplies scale x by -direction.x. With direction.x = 1, a
 * scale x of 2 becomes -2 on enable and 2 again on disable.
 */
using UnityEngine;
using ZalvaFen.Managers;

namespace ZalvaFen.Character
{
    public class ChangeCharacterDirectionOnTalk : MonoBehaviour
    {
        public Transform firstCharacter;
        public Transform secondCharacter;

        public Vector3 direction;

        Transform characterTransform;
        Vector3 localScale;

        private void OnEnable()
        {
            // Player left of both characters, so the left-hand one is flipped.
            if (firstCharacter.transform.position.x < secondCharacter.transform.position.x && Player.Instance.transform.position.x < firstCharacter.transform.position.x)
            {
                characterTransform = firstCharacter.transform;

                localScale = characterTransform.localScale;
                // Scale z is forced to 1 while x is multiplied by -direction.x; y is kept.
                localScale = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                characterTransform.localScale = localScale;
            }

            // Player right of both characters, so the right-hand one is flipped. If the player
            // stands between them, neither branch runs.
            if (firstCharacter.transform.position.x < secondCharacter.transform.position.x && Player.Instance.transform.position.x > secondCharacter.transform.position.x)
            {
                characterTransform = secondCharacter.transform;

                localScale = characterTransform.localScale;
                localScale = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                characterTransform.localScale = localScale;
            }
        }

        private void OnDisable()
        {
            // Same tests as OnEnable, so the same character is flipped back, provided nobody moved
            // past the other while enabled.
            if (firstCharacter.transform.position.x < secondCharacter.transform.position.x && Player.Instance.transform.position.x < firstCharacter.transform.position.x)
            {
                characterTransform = firstCharacter.transform;

                localScale = characterTransform.localScale;
                localScale = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                characterTransform.localScale = localScale;
            }

            if (firstCharacter.transform.position.x < secondCharacter.transform.position.x && Player.Instance.transform.position.x > secondCharacter.transform.position.x)
            {
                characterTransform = secondCharacter.transform;

                localScale = characterTransform.localScale;
                localScale = new Vector3(localScale.x * -direction.x, localScale.y, 1);
                characterTransform.localScale = localScale;
            }
        }
    }
}
