/*
 * Turns mouse input into a world-space movement target and turns the character to face it. Each
 * frame the game status is checked. During play, a press or a hold sets Target from the pointer,
 * or from PositionToAct while the movement handler asks for it, and OnTargetChange tells
 * listeners. In a cutscene or pause, Target is pinned to the current position. ChangeDirection
 * flips the sign of the x scale so the sprite faces the target.
 */
using System;
using ZalvaFen.Character.Interfaces;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.ZalvaFen.Character
{
    public class Season2Targeting : MonoBehaviour, IInputHandler , IDirectionHandler
    {
        private Transform playerTransform;
        private Vector3 scale;
        public Vector2 Target { get; set; }
        /// <summary>
        /// Raised on a new press target and on a PositionToAct target, and on every held frame only
        /// in NewStatus.
        /// </summary>
        public event Action OnTargetChange;
        private Camera newCamera;
        private Vector3 mousePosition;
        private Season2IMovementHandler movementHandler;
        public Vector3 PositionToAct { get; set; }

        private int fingerIndex;

        // Use this for initialization
        void Start()
        {
            newCamera = Camera.main;
            movementHandler = GetComponent<Season2IMovementHandler>();
        }
 
        // Update is called once per frame
        void Update()
        {
            SetTargetToMove();
        }

        private void SetTargetToMove()
        {
            switch (GameStatusData.Instance.StatusOfGame)
            {
                case GameStatus.InGame :
                case GameStatus.NewStatus:
                    // Presses that land on a UI element are ignored, and this press target is not
                    // clamped to the scene edges.
                    if (Input.GetMouseButtonDown(0) && !movementHandler.ChangePositionToAct &&
                        !EventSystem.current.IsPointerOverGameObject())
                    {
                        mousePosition = MousePosition;
                        Target = new Vector2(mousePosition.x, mousePosition.y );

                        OnTargetChange?.Invoke();
                        ChangeDirection(Target);
                    }
            
                    // make the character move while the mouse button is held
                    if (Input.GetMouseButton(0) && !movementHandler.ChangePositionToAct &&
                        !EventSystem.current.IsPointerOverGameObject())
                    {
                        Target = MousePosition;
                
                        // Keeps the held target inside the scene's horizontal bounds. For example,
                        // with sceneLeftSide at -5, a pointer at x -7 gives a target of (-5, y).
                        if (MousePosition.x < Season2LevelController.instance.sceneLeftSide)
                        {
                            Target = new Vector2(Season2LevelController.instance.sceneLeftSide, Target.y);
                        }

                        if (MousePosition.x > Season2LevelController.instance.sceneRightSide)
                        {
                            Target = new Vector2(Season2LevelController.instance.sceneRightSide, Target.y);
                        }

                        if (GameStatusData.Instance.StatusOfGame == GameStatus.NewStatus)
                        {
                            OnTargetChange?.Invoke();
                        }
                    }
            
                    // This branch does not check the UI pointer, so any press sends the character
                    // to PositionToAct.
                    if (Input.GetMouseButtonDown(0) && movementHandler.ChangePositionToAct)
                    {
                        Target = PositionToAct;
                        OnTargetChange?.Invoke();
                        ChangeDirection(Target);
                    }
                    break;
                // Pinning Target to the current position keeps the character still while input is
                // ignored.
                case GameStatus.InCutScene:
                    Target = transform.position;
                    break;
                case GameStatus.PausePopup:
                    Target = transform.position;
                    break;
     
            }
        }
        public void ChangeDirection(Vector3 target)
        {
            playerTransform = transform;
            scale = playerTransform.localScale;
            // Flips only when the target lies on the side the sprite is not facing. With x at 0,
            // target x 3 and scale x 1, scale x becomes -1, and a repeat call leaves it there. An
            // equal x never flips.
            if ((playerTransform.position.x < target.x && scale.x > 0) ||
                (playerTransform.position.x > target.x && scale.x < 0))
            {
                scale = new Vector3(-scale.x, scale.y, scale.z);
                transform.localScale = scale;
            }
        }
        
        /// <summary>
        /// Converts through the camera cached in Start. Target keeps only x and y.
        /// </summary>
        private Vector3 MousePosition => newCamera.ScreenToWorldPoint(Input.mousePosition);
    }

}
