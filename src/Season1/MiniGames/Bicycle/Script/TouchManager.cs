/*
 * Swipe input for the lane games (bicycle race, dodge). A press and release of the touch (the mouse
 * button) that moved farther up or down than sideways, by at least minSwipeDistance pixels, raises
 * swipeUp or swipeDown; the scene wires them to the character's GoUp and GoDown. The scene starts
 * it disabled; the level manager enables it when the game starts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Bicycle.Script
{
    public class TouchManager : MonoBehaviour
    {
        [SerializeField] private float minSwipeDistance = 50f;
        public UnityEvent swipeUp = new UnityEvent();
        public UnityEvent swipeDown = new UnityEvent();

        private Vector3 startPos;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
                startPos = Input.mousePosition;

            if (!Input.GetMouseButtonUp(0))
                return;

            switch (GetSwipeDirection(Input.mousePosition - startPos))
            {
                case SwipeDirection.Up:
                    swipeUp.Invoke();
                    break;
                case SwipeDirection.Down:
                    swipeDown.Invoke();
                    break;
            }
        }

        private SwipeDirection GetSwipeDirection(Vector3 swipe)
        {
            if (Mathf.Abs(swipe.y) < minSwipeDistance || Mathf.Abs(swipe.y) < Mathf.Abs(swipe.x))
                return SwipeDirection.None;
            return swipe.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
        }
    }
}
