/*
 * Turns a held press into jump or slide commands for Controller_Player while Manager_Gameplay
 * reports Playing. On platforms other than Android the mouse stands in for touch; on Android only
 * the first touch counts. Each new press records its start position and restarts a countdown of
 * timeSteps seconds.
 */
using UnityEngine;
using Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player;

namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager
{
    public class Manager_Touch : MonoBehaviour
    {
        [Range(0.01f, 1)]
        public float timeSteps = 0.1f;

        private float timeStep;
        private Vector2 positionTouchStart;
        private Vector2 touchPos;



        void Update()
        {
            if (Manager_Gameplay.Instance.Playing == false)
            {
                return;
            }

            bool isTouching = false;
            if (Application.platform != RuntimePlatform.Android)
            {
                isTouching = Input.GetMouseButton(0);
                touchPos = Input.mousePosition;

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    positionTouchStart = touchPos;
                    timeStep = timeSteps;
                }
            }
            else
            {
                isTouching = Input.touchCount > 0;
                if (isTouching)
                {
                    touchPos = Input.touches[0].position;

                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        positionTouchStart = touchPos;
                        timeStep = timeSteps;
                    }
                }
            }

            if (isTouching) //Give Propress
            {
                // With timeSteps at 0.1 and 60 fps, the countdown ends on about the sixth held
                // frame. From then on, every held frame compares screen y with the start: higher
                // calls jump, lower calls slide, and equal does nothing.
                timeStep -= Time.deltaTime;
                if (timeStep <= 0)
                {
                    if (positionTouchStart.y < touchPos.y)
                    {
                        Controller_Player.instance.Mahdiar_Jump();
                    }
                    if (positionTouchStart.y > touchPos.y)
                    {
                        Controller_Player.instance.Mahdiar_Slide();
                    }
                }
            }
        }
        
    }
}
