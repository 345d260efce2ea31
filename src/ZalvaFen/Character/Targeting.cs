/*
 * Turns mouse or touch input into a walk target for the player each frame, depending on the game
 * status. During play, a press while the player must reposition for a dialog sends the target to
 * the talk position; otherwise a hold outside the UI makes the target follow the pointer.
 * OnTargetChange and the facing flip fire only on the frame a press begins. In a cutscene or pause
 * the target is pinned to the player's own position.
 */
using System;
using ZalvaFen.Character.Interfaces;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZalvaFen.Character
{
    /// <summary>
    /// Season 1 input: a touch on the world sets the player's target (clamped to the scene sides),
    /// or the talk position when the player must step back to talk.
    /// </summary>
    public class Targeting : MonoBehaviour, IInputHandler, IDirectionHandler
    {
        public Vector2 Target { get; set; }
        public event Action OnTargetChange;
        public Vector3 PositionToTalk { get; set; }

        private Camera newCamera;
        private Player player;

        void Start()
        {
            newCamera = Camera.main;
            player = GetComponent<Player>();
        }

        void Update()
        {
            switch (GameStatusData.Instance.StatusOfGame)
            {
                case GameStatus.InGame:
                    if (Input.GetMouseButtonDown(0) && player.ChangePositionOnDialog)
                    {
                        Target = PositionToTalk;
                        OnTargetChange?.Invoke();
                        ChangeDirection(Target);
                    }
                    else if (Input.GetMouseButton(0) && !player.ChangePositionOnDialog &&
                             !EventSystem.current.IsPointerOverGameObject())
                    {
                        Vector3 mousePosition = newCamera.ScreenToWorldPoint(Input.mousePosition);
                        // The x is clamped between the level's left and right sides while y is
                        // kept as is; with sides -10 and 10, a point at x 14 gives 10.
                        Target = new Vector2(Mathf.Clamp(mousePosition.x, LevelController.instance.sceneLeftSide,
                            LevelController.instance.sceneRightSide), mousePosition.y);

                        if (Input.GetMouseButtonDown(0))
                        {
                            OnTargetChange?.Invoke();
                            ChangeDirection(Target);
                        }
                    }
                    break;
                case GameStatus.InCutScene:
                case GameStatus.PausePopup:
                    Target = transform.position;
                    break;
            }
        }

        public void ChangeDirection(Vector3 target)
        {
            Vector3 scale = transform.localScale;
            // Flips the x scale when the target is to the right and the scale is positive, or to
            // the left and negative; an equal x leaves it unchanged.
            if ((transform.position.x < target.x && scale.x > 0) || (transform.position.x > target.x && scale.x < 0))
            {
                transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            }
        }
    }
}
