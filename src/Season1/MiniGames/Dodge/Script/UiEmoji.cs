/*
 * Moves a progress icon across the UI in step with the character's run toward the end zone.
 */
using UnityEngine;

namespace Season1.MiniGames.Dodge.Script
{
    public class UiEmoji : MonoBehaviour
    {
        [SerializeField] private Transform firstPosOnUi;
        [SerializeField] private Transform targetPosOnUi;
        [SerializeField] private Transform icon;

        private float characterFirstXPos;
        private float currentCharacterPos;

        private Vector2 currentUiPos;

        [SerializeField] private Transform character;
        [SerializeField] private Transform endZone;
        private int interval = 2;

        private void Start()
        {
            characterFirstXPos = character.position.x;
        }

        private void Update()
        {
            if (Time.frameCount % interval == 0)
            {
                // Distance covered and total distance, both measured from the starting x toward
                // smaller x.
                float currentPos = characterFirstXPos + character.position.x * -1;
                float endZonePos = characterFirstXPos + endZone.position.x * -1;

                // Example: start x 0, end zone x −300 and character x −150 give 150 / 300 = 0.5,
                // putting the icon halfway between firstPosOnUi and targetPosOnUi. The ratio is
                // not clamped, so past the end zone the icon goes beyond the target.
                currentCharacterPos = currentPos / endZonePos;

                // Only x is moved; the icon keeps its current y.
                icon.localPosition = new Vector2(
                    firstPosOnUi.localPosition.x + (targetPosOnUi.localPosition.x - firstPosOnUi.localPosition.x) *
                    currentCharacterPos, icon.localPosition.y);
            }
        }
    }
}
