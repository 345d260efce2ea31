/*
 * Slides this UI marker along a bar between firstPos and secondPos. ChangeEmoji stores a fraction,
 * and every second frame Update places the marker at that fraction of the bar's x span.
 */
using UnityEngine;
using UnityEngine.UI;

namespace  Season1.MiniGames.Bicycle.Script
{
    public class BicycleEmoji : MonoBehaviour
    {
        [SerializeField] private RectTransform firstPos;
        [SerializeField] private RectTransform secondPos;
        private int interval = 2;
        private Vector2 currentPos;
        private float currentPosX;
        
        [SerializeField] private Image emojiImage;
        [SerializeField] private Canvas imageSorting;

        public void ChangeEmoji(int racerIndex,float posX)
        {
            currentPosX = posX;
        }
        
        private void Update()
        {
            // Updating stops once the marker's x has reached the second anchor's x.
            if (Time.frameCount % interval == 0 && currentPos.x < secondPos.anchoredPosition.x)
            {
                Vector3 position = firstPos.anchoredPosition;
                // For example, with the first anchor at x −100, the second at 300 and a fraction
                // of 0.5, the marker goes to x 100.
                currentPos = new Vector3(position.x + (secondPos.anchoredPosition.x - position.x) * currentPosX , transform.localPosition.y);
                transform.localPosition = currentPos;
            }
        }
    }
}
