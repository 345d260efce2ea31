/*
 * Drives a 2D orthographic camera from LateUpdate: each frame it recomputes the view's world
 * corners, moves the camera by its active mode, eases the orthographic size, then fades or hides
 * foreground objects by how close the size is to TargetZoom. Start pulls scene-entry settings from
 * PlayerPrefsManager, reads the movement limits from a BoxCollider2D and subscribes to
 * SwitchButton so a switch can start or stop point-to-point moves. In Follower mode the camera
 * tracks fallowTarget on x only and shifts parallax layers; in MovePointToPoint mode it lerps from
 * firstPosition to targetPosition and can return after a delay. The corner vectors, TargetZoom and
 * transformPosition are shared across these steps, so the LateUpdate order matters.
 */
using ZalvaFen.ActionZone;
using ZalvaFen.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaFen.GameCamera
{
    public class CameraController : MonoBehaviour
    {
        public float zoomSpeed = 1f;


        #region Camera Type Selection
        /// <summary>
        /// StandAlone matches no case in ChangeCameraBehaveOnType, so in that mode only the zoom
        /// and foreground steps act.
        /// </summary>
        public enum CameraType
        {
            Follower,
            MovePointToPoint,
            StandAlone
        }

        /// <summary>
        /// Active mode read each frame; cameraType below is only the inspector default copied here
        /// in Start unless a stored point-to-point move overrides it, and this changes to
        /// nextTypeAfterMoving when a move ends.
        /// </summary>
        private CameraType CameraTypes { get; set; }

        [SerializeField] private CameraType cameraType = new CameraType();

        /// <summary>
        /// Second object for GetNewPosition; when set in Follower mode, zooming centres x between
        /// it and fallowTarget.
        /// </summary>
        public Transform SelectedObject { private get; set; }

        #endregion

        #region Zoom Values

        /// <summary>
        /// Any of these three flags makes CameraZoomBehave ease toward TargetZoom instead of
        /// CurrentZoom.
        /// </summary>
        public bool ZoomCameraWhenTouch { get; set; }
        public bool ZoomCameraOnload { get; set; }
        public bool ZoomOnDialogue { private get; set; }


        /// <summary>
        /// Set once the size gets within 0.25 of TargetZoom; nothing in this class clears it.
        /// </summary>
        public bool ZoomIsDone { get; set; }

        /// <summary>
        /// Captured in Start after any on-load zoom, so with zoom-on-load it equals FirstZoom; it
        /// is the resting size when no zoom flag is set.
        /// </summary>
        private float CurrentZoom { get; set; }

        /// <summary>
        /// Start size for on-load zoom, and the size the camera eases back to on the return leg of
        /// a point-to-point move.
        /// </summary>
        private float FirstZoom { get; set; }
        public float TargetZoom { private get; set; }

        #endregion

        #region Camera Variables
        private Camera newCamera;
        /// <summary>
        /// World-space corners of the view, refreshed first in every LateUpdate and compared
        /// against the bound fields.
        /// </summary>
        private Vector2 cameraBottomLeft;

        private Vector2 cameraTopRight;

        private Vector3 cameraPosition;


        #endregion

        #region Camera Max Zoom Bound
        /// <summary>
        /// Edges of cameraBound in world space, filled once in Start; later moves of the collider
        /// are not picked up.
        /// </summary>
        private float rightBound;
        private float leftBound;
        private float topBound;
        private float bottomBound;

        [SerializeField]
        private BoxCollider2D cameraBound;
        #endregion 

        #region Parallax
        public bool hasParallaxView;
        [SerializeField] private Transform[] background;
        /// <summary>
        /// Each layer's x is set to the camera x times its range, so 0 pins the layer at x 0 and
        /// negative values move it opposite to the camera.
        /// </summary>
        [Range(-0.2f, 0.2f)][SerializeField] private float backgroundRange = 0;
        private float backGroundPosition;
        [SerializeField] private Transform[] middleGround;
        [Range(-0.2f, 0.2f)][SerializeField] private float middleGroundRange;
        private float middleGroundPosition;
        [SerializeField] private Transform[] foreground;
        [Range(-0.2f, 0.2f)][SerializeField] private float foregroundRange;
        private float foregroundPosition;
        #endregion

        #region Foreground Status

        public bool transparentForeground;
        [SerializeField] private SpriteRenderer[] foregroundSpriteRenderers;

        /// <summary>
        /// True after the foreground has faded out, so ForegroundBehave switches to watching for a
        /// zoom back out.
        /// </summary>
        private bool transparentDone;

        public bool disableForeground;

        [SerializeField] private GameObject[] foregroundToDisable;


        private bool foregroundIsDisabled;

        #endregion

        #region Delay for Camera
        /// <summary>
        /// whether wants to wait to start zooming or not
        /// </summary>
        private bool hasDelayTimeForZoom;
        /// <summary>
        /// delaytime for zoom
        /// </summary>
        public float delayTimeOnZoom;
        /// <summary>
        /// whethere wants to wait to start moving point to point or not 
        /// </summary>
        private bool hasDelayTimeForCameraPos;
        /// <summary>
        /// delay time for  moving to point to point
        /// </summary>
        private float delayTimeForCameraChangePos;
        #endregion

        #region Switch Point to Point
        /// <summary>
        /// use point to point behave camera 
        /// </summary>
        [HideInInspector]public bool changeCameraPos;
        /// <summary>
        /// return to first position status
        /// </summary>
        public bool returnFirstPos;
        [SerializeField] private Transform firstPosition;
        [SerializeField] private Transform targetPosition;
        [SerializeField] private float changePosSpeed = 0.5f;

        #endregion

        #region Helper
        /// <summary>
        /// Scratch position shared by FollowTheTarget and EnvironmentParallaxView; both reload it
        /// from transform.position before use.
        /// </summary>
        private Vector3 transformPosition;
        
        /// <summary>
        /// Forces z to -10 so lerps run at the camera depth whatever z the stored position has.
        /// </summary>
        private Vector3 TransformPos { get {  return new Vector3(transformPosition.x, transformPosition.y, -10); } }

        /// <summary>
        /// Takes only the target's x; y stays at the camera's current y before offset is added.
        /// </summary>
        private Vector3 TargetToFollow { get { return new Vector3(fallowTarget.position.x, transformPosition.y, -10) + offset; } }
        public Vector3 offset;
        [SerializeField]
        private CameraType nextTypeAfterMoving = new CameraType();
        [SerializeField]
        private Transform fallowTarget = null;
        /// <summary>
        /// Eased each frame toward 0.1 near the target or 5 farther away, giving a smooth start and
        /// stop.
        /// </summary>
        private float followSpeed;
        /// <summary>
        /// tell the status of camera when its position change with time
        /// </summary>
        public bool ReachToTarget { get; private set; }
        /// <summary>
        /// tell the status of camera when its position changed with time and returned
        /// </summary>
        public bool CameraIsReturned { get; private set; }
        /// <summary>
        /// Set by BackTimer; together with ReachToTarget it gates the return leg.
        /// </summary>
        private bool readyToBackAfterDelayTime;
        [SerializeField]
        private float delayTimeToBackToFirstPos;
        /// <summary>
        /// Gate for both legs of the point-to-point move; set at once or after
        /// delayTimeForCameraChangePos.
        /// </summary>
        private bool waitToChangeCamera;
        /// <summary>
        /// Current foreground alpha, set to 1 in Start and eased toward 0 or 1 by ForegroundBehave.
        /// </summary>
        private float alphaColor;
        #endregion

        private void Awake()
        {
            // Zoom and corner queries act on Camera.main while moves act on this object's
            // transform; they are the same object only when this script sits on the main camera.
            newCamera = Camera.main;
        }
        void Start()
        {
            // Zoom-on-load must run before CurrentZoom is read so the resting size becomes
            // FirstZoom rather than the scene's default size.
            SetCameraZoomOnLoad();
            SetCameraPositionOnLoad();
            CurrentZoom = newCamera.orthographicSize;
            // A stored point-to-point move overrides the inspector mode for this scene.
            CameraTypes = PlayerPrefsManager.GetCameraPosStatus() ? CameraType.MovePointToPoint : cameraType;
            if (SwitchButton.instance != null)
            {
                // Lets the switch toggle changeCameraPos; skipped when no SwitchButton instance
                // exists.
                SwitchButton.instance.switchStatus += GetSwitchStatus;
            }
            CameraBoundSet();
            alphaColor = 1;
        }
        /// <summary>
        /// set camera movement bounds
        /// </summary>
        private void CameraBoundSet()
        {
            // The collider's world axis-aligned box; cameraBound must be assigned or this line
            // throws.
            Bounds bounds = cameraBound.bounds;

            rightBound = bounds.max.x;

            leftBound = bounds.min.x;

            topBound = bounds.max.y;

            bottomBound = bounds.min.y;
        }
        /// <summary>
        /// change camera zoom when the scene is loaded
        /// </summary>
        private void SetCameraZoomOnLoad()
        {
            // Reads settings stored before the scene change through the matching
            // PlayerPrefsManager setters used by CameraStatus.
            ZoomCameraOnload = PlayerPrefsManager.GetZoomStatus();
            if (ZoomCameraOnload)
            {
                FirstZoom = PlayerPrefsManager.GetFirstCameraZoom();
                TargetZoom = PlayerPrefsManager.GetTargetCameraZoom();
                hasDelayTimeForZoom = PlayerPrefsManager.GetDelayStatusForCameraZoom();
                if (hasDelayTimeForZoom)
                {
                    delayTimeOnZoom = PlayerPrefsManager.GetTimeForZoom();
                }
                // Snap to the start size now; Zoom then eases toward TargetZoom over later frames.
                newCamera.orthographicSize = FirstZoom;
            }
        }
        /// <summary>
        /// change camera position when the scene is loaded
        /// </summary>
        private void SetCameraPositionOnLoad()
        {
            changeCameraPos = PlayerPrefsManager.GetCameraPosStatus();
            if (changeCameraPos)
            {
                // Marks the game as in a cut-scene; MoveCameraToTargetPosition sets it back to
                // InGame when the move ends.
                GameStatusData.Instance.StatusOfGame = GameStatus.InCutScene;
                cameraType = CameraType.MovePointToPoint;
                if (firstPosition)
                {
                    // Jump to the start point; without firstPosition the move starts from wherever
                    // the camera already is.
                    transform.position = firstPosition.position;
                }
                
                hasDelayTimeForCameraPos = PlayerPrefsManager.GetDelayStatusForChangeCameraPos();
                if (hasDelayTimeForCameraPos)
                {
                    delayTimeForCameraChangePos = PlayerPrefsManager.GetTimeForChangeCameraPos();
                    StartCoroutine(WaitToChangePosition());
                } else { 
                    // No delay requested, so the move may start on the first LateUpdate.
                    waitToChangeCamera = true; 
                }
            }
        }
        /// <summary>
        /// wait for the delay time then allow changing camera position
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitToChangePosition()
        {
            yield return Yielding.Get(delayTimeForCameraChangePos);
            waitToChangeCamera = true;
        }
        void LateUpdate()
        {
            // Corners must be fresh before the mode step, because both follow and point-to-point
            // moves test them against the bounds.
            GetCameraVector();
            ChangeCameraBehaveOnType();
            CameraZoomBehave();
            // Uses the size the zoom step just above left for this frame.
            ForegroundBehave();
            
        }
        /// <summary>
        /// convert camera type to other
        /// </summary>
        private void ChangeCameraBehaveOnType()
        {
            switch (CameraTypes)
            {
                case CameraType.Follower:
                    FollowTheTarget();
                    break;
                case CameraType.MovePointToPoint:
                    MoveCameraToTargetPosition();
                    break;
            }
        }
        /// <summary>
        /// checks which zoom behave is selected
        /// </summary>
        private void CameraZoomBehave()
        {
            if (ZoomCameraOnload || ZoomCameraWhenTouch || ZoomOnDialogue)
            {
                Zoom();
            }else
            {
                // With no zoom flag, eases back toward the start-time size; e.g. size 3,
                // CurrentZoom 5, deltaTime 0.02, zoomSpeed 1 gives 3 + 2 × 0.02 = 3.04.
                newCamera.orthographicSize = Mathf.LerpUnclamped(newCamera.orthographicSize, CurrentZoom, Time.deltaTime * zoomSpeed);
            }
        }

        #region Camera Zoom
        /// <summary>
        /// camera zoom toward target zoom
        /// </summary>
        private void Zoom()
        {
            if (hasDelayTimeForZoom)
            {
                // With a delay set, each call starts a ZoomInTimer coroutine and the size change
                // happens there after the wait; no position easing is done on this path.
                StartCoroutine(ZoomInTimer());
            }
            else
            {
                // Moves a deltaTime × zoomSpeed fraction of the gap each frame, e.g. 5 toward 3 at
                // 0.02 gives 4.96, so the size approaches TargetZoom without landing on it
                // exactly.
                newCamera.orthographicSize = Mathf.LerpUnclamped(newCamera.orthographicSize, TargetZoom, Time.deltaTime * zoomSpeed);
                cameraPosition = newCamera.transform.position;
                // Eases x toward GetNewPosition at rate deltaTime, keeping y and using z -10
                // before offset is added.
                cameraPosition = Vector3.Lerp(cameraPosition, new Vector3(GetNewPosition(), cameraPosition.y, -10) + offset, Time.deltaTime);
                newCamera.transform.position = cameraPosition;
            }
            // A tolerance is needed because the lerp only approaches TargetZoom.
            if(System.Math.Abs(newCamera.orthographicSize - TargetZoom) < 0.25f)
            {
                ZoomIsDone = true;
            }
        }

        IEnumerator ZoomInTimer()
        {
            yield return Yielding.Get(delayTimeOnZoom);
            // Zooms only while the whole view is strictly inside the bounds, so no size change
            // happens once an edge reaches the collider's box.
            if(cameraBottomLeft.y > bottomBound && cameraBottomLeft.x > leftBound &&
                cameraTopRight.y < topBound && cameraTopRight.x < rightBound){
                    // Clamped Lerp here, unlike the unclamped zoom steps elsewhere.
                    newCamera.orthographicSize = Mathf.Lerp(newCamera.orthographicSize, TargetZoom, Time.deltaTime * zoomSpeed);
            }
        }
        #endregion

        #region Foreground Behave
        /// <summary>
        /// behave of foreground if it wants to be transparent or be disable
        /// </summary>
        private void ForegroundBehave()
        {
            if (transparentForeground)
            {
                if (!transparentDone)
                {
                    // Signed difference, so any size below TargetZoom also counts as close enough
                    // to fade.
                    if ((newCamera.orthographicSize - TargetZoom) < 1)
                    {
                        // Alpha moves a deltaTime fraction toward 0; e.g. from 1 at 0.02 it
                        // becomes 0.98.
                        alphaColor = Mathf.Lerp(alphaColor, 0, Time.deltaTime);
                        for (int i = foregroundSpriteRenderers.Length - 1; i >= 0; i--)
                        {
                            if (foregroundSpriteRenderers[i].gameObject.activeSelf)
                            {
                                // Sets RGB to white each time, replacing any tint on the sprite;
                                // inactive objects keep their old color.
                                foregroundSpriteRenderers[i].color = new Color(1, 1, 1, alphaColor);
                            }
                        }
                        // Marks the fade done near the target; the fade back only starts once the
                        // size exceeds TargetZoom by more than 1, so sizes in between leave alpha
                        // alone.
                        if ((newCamera.orthographicSize - TargetZoom) < 0.05f)
                        {
                            transparentDone = true;
                        }
                    }
                }
                else
                {
                    if ((newCamera.orthographicSize - TargetZoom) > 1)
                    {
                        alphaColor = Mathf.Lerp(alphaColor, 1, Time.deltaTime);
                        for (int i = foregroundSpriteRenderers.Length - 1; i >= 0; i--)
                        {
                            if (foregroundSpriteRenderers[i].gameObject.activeSelf)
                            {
                                foregroundSpriteRenderers[i].color = new Color(1, 1, 1, alphaColor);
                            }
                        }
                    }
                    // Once alpha is almost 1 the fade-out branch is armed again.
                    if (alphaColor > 0.99f)
                    {
                        transparentDone = false;
                    }
                }
            }
            
            if (disableForeground)
            {
                if (!foregroundIsDisabled)
                {
                    // The same 0.1 threshold is used on both sides; the flag keeps SetActive from
                    // repeating every frame.
                    if ((newCamera.orthographicSize - TargetZoom) < 0.1f)
                    {
                        for (int i = foregroundToDisable.Length - 1; i >= 0; i--)
                        {
                            foregroundToDisable[i].SetActive(false);
                        }

                        foregroundIsDisabled = true;
                    }
                }
                else
                {
                    if ((newCamera.orthographicSize - TargetZoom) > 0.1f)
                    {
                        for (int i = foregroundToDisable.Length - 1; i >= 0; i--)
                        {
                            foregroundToDisable[i].SetActive(true);
                        }
                        foregroundIsDisabled = false;
                    }
                }
            }
        }
        #endregion

        #region Switch Button Point to Point
        /// <summary>
        /// lrp for camera from first position to target position
        /// </summary>
        private void MoveCameraToTargetPosition()
        {
            // Nothing moves until changeCameraPos is set, by the load settings or by the switch.
            if (changeCameraPos)
            {
                if (!returnFirstPos)
                {
                    if (waitToChangeCamera) { 
                        // Lerps only while the whole view is strictly inside the bounds; the first
                        // frame an edge reaches them ends the move early.
                        if (cameraTopRight.y < topBound && cameraTopRight.x < rightBound &&
                            cameraBottomLeft.y > bottomBound && cameraBottomLeft.x > leftBound)
                        {
                            transform.position = Vector3.Lerp(transform.position, targetPosition.position + offset, Time.deltaTime * changePosSpeed);
                        }
                        else
                        {
                            // Ending the move hands control back: game status returns to InGame
                            // and the mode changes to nextTypeAfterMoving.
                            changeCameraPos = false;
                            GameStatusData.Instance.StatusOfGame = GameStatus.InGame;
                            CameraTypes = nextTypeAfterMoving;
                        }
                        // 0.04 is 0.2 squared, so arrival means within 0.2 units of targetPosition
                        // plus offset.
                        if ((transform.position - (targetPosition.position + offset)).sqrMagnitude < 0.040000003f)
                        {
                            changeCameraPos = false;
                            GameStatusData.Instance.StatusOfGame = GameStatus.InGame;
                            CameraTypes = nextTypeAfterMoving;
                        }
                    }
                }
                else
                {
                    // The return leg waits for arrival at the target and for BackTimer to finish.
                    if (waitToChangeCamera && ReachToTarget && readyToBackAfterDelayTime)
                    {
                        // 1.21 is 1.1 squared: position and zoom keep easing back until the camera
                        // is within 1.1 units of the start point plus offset.
                        if ((transform.position - (firstPosition.position + offset)).sqrMagnitude > 1.21f)
                        {
                            transform.position = Vector3.Lerp(transform.position, firstPosition.position + offset, Time.deltaTime * changePosSpeed);
                            newCamera.orthographicSize = Mathf.LerpUnclamped(newCamera.orthographicSize, FirstZoom, Time.deltaTime * zoomSpeed);
                        }

                        // 2.25 is 1.5 squared, so CameraIsReturned turns true once within 1.5
                        // units, before the easing above stops.
                        if ((transform.position - (firstPosition.position + offset)).sqrMagnitude < 2.25f)
                        {
                            CameraIsReturned = true;
                        }
                    }
                    
                    
                }

                // 1.3225 is 1.15 squared; this looser check runs in both legs, sets ReachToTarget
                // near the target and starts BackTimer when a return is requested.
                if ((transform.position - (targetPosition.position + offset)).sqrMagnitude < 1.3225f)
                {
                    ReachToTarget = true;
                    if (returnFirstPos)
                    {
                        StartCoroutine(BackTimer());
                    }
                }
            }
        }
        /// <summary>
        /// to wait to back to first position
        /// </summary>
        /// <returns></returns>
        IEnumerator BackTimer()
        {
            yield return Yielding.Get(delayTimeToBackToFirstPos);

            readyToBackAfterDelayTime = true;
        }
        #endregion

        #region Camera Follower Behave

        private void GetCameraVector()
        {
            // Screen corners mapped to world space at the near plane; z is dropped when stored in
            // the Vector2 fields.
            cameraBottomLeft = newCamera.ScreenToWorldPoint(new Vector3(0, 0, newCamera.nearClipPlane));
            cameraTopRight = newCamera.ScreenToWorldPoint(new Vector3(newCamera.pixelWidth, newCamera.pixelHeight, newCamera.nearClipPlane));
        }
        /// <summary>
        /// make camera folow selected target
        /// </summary>
        private void FollowTheTarget()
        {
            // During a point-to-point move the follower stops tracking and runs Zoom instead.
            if (!changeCameraPos)
            {
                transformPosition = transform.position;
                // E.g. with a 3-unit gap followSpeed heads to 5 at rate deltaTime × 10, so from
                // 0.1 at deltaTime 0.02 it becomes 0.1 + 4.9 × 0.2 = 1.08.
                followSpeed = Mathf.Lerp(followSpeed, Mathf.Abs((transformPosition.x - fallowTarget.position.x)) < 0.25 ? 0.1f : 5, Time.deltaTime * 10);

                // Moves right only while the view's right edge is inside rightBound, and left only
                // while its left edge is inside leftBound.
                if (fallowTarget.position.x > transform.position.x && cameraTopRight.x < rightBound)
                {
                    transformPosition = Vector3.Lerp(TransformPos, TargetToFollow, followSpeed * Time.deltaTime);
                }

                if (fallowTarget.position.x < transform.position.x && cameraBottomLeft.x > leftBound)
                {
                    transformPosition = Vector3.Lerp(TransformPos, TargetToFollow, followSpeed * Time.deltaTime);
                }

                // If neither branch ran, this writes back the position just read.
                transform.position = transformPosition;
            }
            else
            {
                Zoom();
            }
            // Parallax runs on every Follower frame, including frames spent zooming.
            EnvironmentParallaxView();
        }
        /// <summary>
        /// calculate the middle of player and target when camera wants to zoom into the middle
        /// </summary>
        /// <returns></returns>
        private float GetNewPosition()
        {
            // In Follower mode with a SelectedObject, returns the x midpoint of fallowTarget and
            // SelectedObject; e.g. 10 and 4 give distance 6 and 10 - 3 = 7.
            if(CameraTypes == CameraType.Follower && SelectedObject)
            {
                float distanceBetweenTargetAndPlayer = Mathf.Abs(fallowTarget.position.x - SelectedObject.position.x);
                if (fallowTarget.position.x > SelectedObject.position.x)
                {
                    return fallowTarget.position.x - (distanceBetweenTargetAndPlayer / 2);
                }
                else
                {
                    return fallowTarget.position.x + (distanceBetweenTargetAndPlayer / 2);
                }
            }
            // Subtracting offset.x cancels the offset that Zoom adds, so x is held where it is.
            return newCamera.transform.position.x - offset.x;
        }
        #endregion

        #region Parallax View
        /// <summary>
        /// let parallax move on camera selected
        /// </summary>
        private void EnvironmentParallaxView()
        {
            if (hasParallaxView)
            {
                transformPosition = transform.position;
                if (background.Length != 0)
                {
                    for (int i = 0; i < background.Length; i++)
                    {
                        backGroundPosition = transformPosition.x;
                        // E.g. camera x 20 with range -0.1 puts the layer at x -2; assigning a
                        // Vector2 also sets the layer's z to 0.
                        background[i].position = new Vector2(backGroundPosition * backgroundRange, background[i].position.y);
                    }
                }

                if (middleGround.Length != 0)
                {
                    for (int i = 0; i < middleGround.Length; i++)
                    {
                        middleGroundPosition = transformPosition.x;
                        middleGround[i].position = new Vector2(middleGroundPosition * middleGroundRange, middleGround[i].position.y);
                    }
                }

                if (foreground.Length != 0)
                {
                    for (int i = 0; i < foreground.Length; i++)
                    {
                        foregroundPosition = transformPosition.x;
                        foreground[i].position = new Vector2(foregroundPosition * foregroundRange, foreground[i].position.y);
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// used with switch 
        /// tell the camera behaveour for eash one
        /// </summary>
        private void GetSwitchStatus(bool status)
        {
            // Switch changes are ignored outside MovePointToPoint mode.
            if (CameraTypes == CameraType.MovePointToPoint)
            {
                changeCameraPos = status;
            }
        }
    }
}
