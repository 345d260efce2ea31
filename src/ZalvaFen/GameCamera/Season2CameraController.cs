/*
 * Moves and zooms an orthographic camera in LateUpdate. It either follows a target horizontally,
 * clamped to the world bounds of a BoxCollider2D, or glides from a start point to a target point
 * and optionally back. It also eases the orthographic size toward a target zoom and fades or
 * disables foreground objects as that zoom is reached. Start reads saved PlayerPrefsManager state
 * to decide the initial zoom and whether a point-to-point cut scene runs. The half-extents in
 * cameraSides drive every bound check and are recomputed only by GetCameraVector. ZoomAction and
 * ZoomBackAction let other code park the camera midway between the follow target and
 * SelectedObject and later restore following.
 */
using System.Collections;
using UnityEngine;
using ZalvaFen.Managers;
using ZalvaFen.ActionZone;
using UnityEngine.Events;

namespace ZalvaFen.GameCamera
{
    public class Season2CameraController : MonoBehaviour, ICamera 
    {
        /// <summary>
        ///  I: camera types
        ///  II: camera targets
        ///  III: camera bounds
        ///  IV: camera zoom
        ///  V: parallax effect
        ///  VI: disable certain object
        ///  VII: point to point cameras
        ///  VIII: camera behaviors
        /// </summary>

        public enum CameraType
        {
            Follower,
            MovePointToPoint,
            StandAlone
        }


        #region camera type

        [SerializeField]
        private CameraType cameraType;
        /// <summary>
        /// LateUpdate dispatches on this value. Writes through here and through cameraType hit the
        /// same field.
        /// </summary>
        private CameraType CameraTypes
        {
            get { return cameraType; }
            set { cameraType = value; }
        }

        /// <summary>
        /// Added to every destination: the follow position, the point-to-point target and start,
        /// and the zoom centre.
        /// </summary>
        public Vector3 offset;

        #endregion camera type
        
        
        #region camera targets

        /// <summary>
        /// Type taken once point-to-point movement ends, whether by reaching the target or by an
        /// edge leaving the bounds.
        /// </summary>
        [SerializeField]
        private CameraType nextTypeAfterMoving;

        public Transform followTarget;
        /// <summary>
        /// Smoothed every follow frame toward 0.1 near the target or 5 farther away.
        /// </summary>
        private float followSpeed;

        public Transform FollowTarget
        {
            get { return followTarget; }
            set { followTarget = value; }
        }

        /// <summary>
        /// Second point for GetNewPosition; it must be set before ZoomAction is invoked.
        /// </summary>
        public Transform SelectedObject { private get; set; }

        
        private Camera newCamera;

        private Vector2 cameraBottomLeft;
        private Vector2 cameraTopRight;
        /// <summary>
        /// Scratch value used by Zoom to step the camera toward the zoom centre.
        /// </summary>
        private Vector3 cameraPosition;

        #endregion camera targets


        #region camera bounds

        [SerializeField]
        private BoxCollider2D cameraBound;

        /// <summary>
        /// World-space edges of cameraBound, captured once in Start. Later changes to the collider
        /// are not picked up.
        /// </summary>
        private float rightBound;
        private float leftBound;
        private float topBound;
        private float bottomBound;

        #endregion camera bounds
        
        
        #region camera zoom

        /// <summary>
        /// Multiplied by Time.deltaTime to form the lerp factor for the orthographic size.
        /// </summary>
        public float zoomSpeed = 1;
        /// <summary>
        /// If any of ZoomCameraWhenTouch, ZoomCameraOnload or ZoomOnDialogue is true,
        /// CameraZoomBehave runs Zoom; otherwise the size eases back to CurrentZoom.
        /// </summary>
        public bool ZoomCameraWhenTouch { get; set; }
        public bool ZoomCameraOnload { get; set; }
        public bool ZoomOnDialogue { private get; set; }
        /// <summary>
        /// Set true once the size is within 0.25 of TargetZoom.
        /// </summary>
        public bool ZoomIsDone { get; set; }

        /// <summary>
        /// Resting size captured in Start after any on-load zoom was applied, so it equals
        /// FirstZoom when a saved zoom exists.
        /// </summary>
        private float CurrentZoom { get; set; }
        private float FirstZoom { get; set; }
        public float TargetZoom { private get; set; }

        #endregion camera zoom


        #region parallax effect

        public bool hasParallaxView;

        [SerializeField]
        private Transform[] background;

        /// <summary>
        /// Layer x is set to camera x times this value; for example, a camera at x 20 with 0.1 puts
        /// the layer at x 2.
        /// </summary>
        [Range(-0.2f, 0.2f)]
        [SerializeField]
        private float backgroundRange;

        private float backGroundPosition;


        [SerializeField]
        private Transform[] middleGround;

        [Range(-0.2f, 0.2f)]
        [SerializeField]
        private float middleGroundRange;

        private float middleGroundPosition;


        [SerializeField]
        private Transform[] foreground;

        [Range(-0.2f, 0.2f)]
        [SerializeField]
        private float foregroundRange;

        private float foregroundPosition;

        public bool transparentForeground;

        [SerializeField]
        private SpriteRenderer[] foregroundSpriteRenderers;

        /// <summary>
        /// Selects the direction of the fade: false fades out toward 0, true fades back in toward
        /// 1.
        /// </summary>
        private bool transparentDone;

        #endregion parallax effect


        #region disable certain object

        public bool disableForeground;

        [SerializeField]
        private GameObject[] foregroundToDisable;

        private bool foregroundIsDisabled;

        #endregion disable certain object


        #region point to point cameras

        /// <summary>
        /// Start subscribes OnZoomAction; invoking it switches to StandAlone and computes the zoom
        /// centre.
        /// </summary>
        public UnityAction ZoomAction;
        /// <summary>
        /// Start subscribes OnZoomBack; passing Follower resumes following.
        /// </summary>
        public UnityAction<CameraType> ZoomBackAction;

        private bool hasDelayTimeForZoom;

        /// <summary>
        /// Seconds each ZoomInTimer waits before applying its step; overwritten from saved prefs
        /// when a delay is stored.
        /// </summary>
        public float delayTimeOnZoom;
        /// <summary>
        /// Ensures GetCameraVector is recomputed only once after the zoom settles.
        /// </summary>
        private bool vectorGetOnZoom;

        private bool hasDelayTimeForCameraPos;

        private float delayTimeForCameraChangePos;

        /// <summary>
        /// Gates point-to-point movement and makes FollowTheTarget call Zoom instead of following.
        /// SwitchButton can also toggle it.
        /// </summary>
        [HideInInspector]
        public bool changeCameraPos;

        [SerializeField]
        private Transform firstPosition;

        [SerializeField]
        private Transform targetPosition;

        /// <summary>
        /// Set by BackTimer; the return trip waits for it.
        /// </summary>
        private bool readyToBackAfterDelayTime;

        [SerializeField]
        private float delayTimeToBackToFirstPos;

        private Vector3 CameraCurrentPos
        {
            // Rebuilds the tracked position with z pinned to Depth.
            get { return new Vector3(cameraCurrentPosition.x, cameraCurrentPosition.y, Depth); }
        }

        private Vector3 TargetToFollow
        {
            // Only x follows the target; y stays at the camera's current y, so following is purely
            // horizontal.
            get { return new Vector3(followTarget.position.x, cameraCurrentPosition.y, Depth) + offset; }
        }

        private Vector3 cameraCurrentPosition;

        /// <summary>
        /// Set once the camera is within 1.15 units of the target point plus offset.
        /// </summary>
        public bool ReachToTarget { get; private set; }
        public bool CameraIsReturned { get; private set; }

        #endregion point to point cameras


        #region unity build in functions

        private void Awake()
        {
            // Cached in Awake so Start and any other caller can use it.
            newCamera = GetComponent<Camera>();
        }

        private void Start()
        {
            // Zoom is applied before CurrentZoom is read, so a saved FirstZoom becomes the resting
            // size.
            SetCameraZoomOnLoad();

            SetCameraPositionOnLoad();

            CurrentZoom = newCamera.orthographicSize;

            // A saved point-to-point flag overrides the inspector type.
            CameraTypes = PlayerPrefsManager.GetCameraPosStatus() ? CameraType.MovePointToPoint : cameraType;
            if (SwitchButton.instance)
                SwitchButton.instance.switchStatus += GetSwitchStatus;

            // Computed after the on-load size is applied, so cameraSides matches the starting
            // zoom.
            GetCameraVector();

            // Snapshots restored by OnZoomBack, undoing the recompute Zoom makes at the end of a
            // zoom.
            resolutionCache = cameraResolution;
            cameraSideCache = cameraSides;

            CameraBoundSet();

            // Foreground starts fully opaque for ForegroundBehave.
            alphaColor = 1f;

            ZoomAction += OnZoomAction;

            ZoomBackAction += OnZoomBack;
        }


        private void CameraBoundSet()
        {
            Bounds bound = cameraBound.bounds;
            rightBound = bound.max.x;
            leftBound = bound.min.x;
            topBound = bound.max.y;
            bottomBound = bound.min.y;
        }

        private void SetCameraZoomOnLoad()
        {
            // Reads the saved start and target sizes, plus an optional delay that turns Zoom into
            // timed steps.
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

                // Starts at FirstZoom; Zoom then eases toward TargetZoom.
                newCamera.orthographicSize = FirstZoom;
            }
        }

        private void SetCameraPositionOnLoad()
        {
            changeCameraPos = PlayerPrefsManager.GetCameraPosStatus();
            if (!changeCameraPos)
                return;
            // InCutScene also makes CharacterAnimation ignore move-state changes until
            // MoveCameraToTargetPosition restores InGame.
            GameStatusData.Instance.StatusOfGame = GameStatus.InCutScene;
            cameraType = CameraType.MovePointToPoint;

            // Without an assigned firstPosition the camera starts from where it was placed.
            if (firstPosition)
            {
                transform.position = firstPosition.position;
            }

            hasDelayTimeForCameraPos = PlayerPrefsManager.GetDelayStatusForChangeCameraPos();
            if (hasDelayTimeForCameraPos)
            {
                delayTimeForCameraChangePos = PlayerPrefsManager.GetTimeForChangeCameraPos();
                StartCoroutine(WaitToChangePosition());
            }
            else
            {
                // With no delay, movement starts on the next LateUpdate.
                waitToChangeCamera = true;
            }
        }

        private IEnumerator WaitToChangePosition()
        {
            // waitToChangeCamera is raised only once the yield returned by Yielding.Get completes.
            yield return Yielding.Get(delayTimeForCameraChangePos);
            waitToChangeCamera = true;
        }

        private void LateUpdate()
        {
            // Order per frame: position first, then size, then the foreground, which reads the
            // size set just before.
            ChangeCameraBehaveOnType();

            CameraZoomBehave();

            ForegroundBehave();
        }

        #endregion unity build in functions


        #region calling functions

        /// <summary>
        /// The index is cast directly: 0 is Follower, 1 is MovePointToPoint and 2 is StandAlone.
        /// Saved zoom and position caches are cleared first.
        /// </summary>
        public void ChangeCameraTypeMono(int _typeIndex)
        {
            PlayerPrefsManager.ClearZoomCameraCache();
            PlayerPrefsManager.ClearPositionCameraCache();

            cameraType = (CameraType)_typeIndex;

            switch (cameraType)
            {
                case CameraType.Follower:
                    return;
                case CameraType.MovePointToPoint:
                    changeCameraPos = true;
                    // The current camera position becomes the start point, so the camera stays put
                    // and any return trip comes back here.
                    firstPosition.position = transform.position;

                    // Keeps the game InCutScene after the movement ends, unlike the on-load path.
                    stayOnCutScene = true;
                    GameStatusData.Instance.StatusOfGame = GameStatus.InCutScene;

                    if (firstPosition)
                    {
                        transform.position = firstPosition.position;
                    }


                    hasDelayTimeForCameraPos = PlayerPrefsManager.GetDelayStatusForChangeCameraPos();
                    if (hasDelayTimeForCameraPos)
                    {
                        delayTimeForCameraChangePos = PlayerPrefsManager.GetTimeForChangeCameraPos();
                        StartCoroutine(WaitToChangePosition());
                    }
                    else
                    {
                        waitToChangeCamera = true;
                    }
                    
                    return;
                case CameraType.StandAlone:
                    return;
            }
        }

        #endregion calling functions


        #region camera type behave

        private void ChangeCameraBehaveOnType()
        {
            // StandAlone has no case, so the camera stays wherever Zoom or other code puts it.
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

        #endregion camera type behave


        #region camera zoom behave

        private void CameraZoomBehave()
        {
            if (ZoomCameraOnload || ZoomCameraWhenTouch || ZoomOnDialogue)
            {
                Zoom();
            }
            else
            {
                // LerpUnclamped with factor deltaTime*zoomSpeed. Example: size 5 toward 3 with dt
                // 0.02 and speed 1 gives 5 + (3 - 5) * 0.02 = 4.96.
                newCamera.orthographicSize = Mathf.LerpUnclamped(newCamera.orthographicSize, CurrentZoom, Time.deltaTime * zoomSpeed);
            }
        }

        private float xPosOnZoom;

        private void OnZoomAction()
        {
            // StandAlone stops FollowTheTarget, so only Zoom moves the camera toward xPosOnZoom.
            CameraTypes = CameraType.StandAlone;
            xPosOnZoom = GetNewPosition();
        }


        private void Zoom()
        {
            // With a delay, each call starts a new ZoomInTimer coroutine, and each one applies a
            // single lerp step after delayTimeOnZoom.
            if (hasDelayTimeForZoom)
            {
                StartCoroutine(ZoomInTimer());
            }
            else
            {
                newCamera.orthographicSize = Mathf.LerpUnclamped(newCamera.orthographicSize, TargetZoom, Time.deltaTime * zoomSpeed);

                cameraPosition = newCamera.transform.position;
                // Moves toward the zoom centre at x, keeping y and pinning z to Depth. The factor
                // is plain Time.deltaTime, independent of zoomSpeed.
                cameraPosition = Vector3.Lerp(cameraPosition, new Vector3(xPosOnZoom, cameraPosition.y, Depth) + offset, Time.deltaTime);

                newCamera.transform.position = cameraPosition;
            }

            if (System.Math.Abs(newCamera.orthographicSize - TargetZoom) < 0.25f)
            {
                ZoomIsDone = true;
            }

            // Example: with target 3, a size of 3.04 passes this test once and half-extents are
            // recomputed for the new size.
            if (!(System.Math.Abs(newCamera.orthographicSize - TargetZoom) < 0.05f) || vectorGetOnZoom)
                return;

            GetCameraVector();
            vectorGetOnZoom = true;
        }

        private IEnumerator ZoomInTimer()
        {
            yield return Yielding.Get(delayTimeOnZoom);
            
            // Steps only while all four camera edges, computed from cameraCurrentPosition, lie
            // inside the bounds.
            if (cameraCurrentPosition.y - cameraSides.y > bottomBound && cameraCurrentPosition.x - cameraSides.x > leftBound && cameraCurrentPosition.y + cameraSides.y < topBound && cameraCurrentPosition.x + cameraSides.x < rightBound)
            {
                newCamera.orthographicSize = Mathf.Lerp(newCamera.orthographicSize, TargetZoom, Time.deltaTime * zoomSpeed);
            }
        }

        #endregion camera zoom behave


        #region disable foreground

        private void ForegroundBehave()
        {
            if (transparentForeground)
            {
                if (!transparentDone)
                {
                    // The difference is signed. Example: target 3 and size 3.8 give 0.8 < 1, so
                    // the fade starts, and any size below target also qualifies.
                    if (newCamera.orthographicSize - TargetZoom < 1)
                    {
                        alphaColor = Mathf.Lerp(alphaColor, 0, Time.deltaTime);
                        for (int i = foregroundSpriteRenderers.Length - 1; i >= 0; i--)
                        {
                            if (foregroundSpriteRenderers[i].gameObject.activeSelf)
                                foregroundSpriteRenderers[i].color = new Color(1f, 1f, 1f, alphaColor);
                        }

                        if (newCamera.orthographicSize - TargetZoom < 0.05f)
                        {
                            transparentDone = true;
                        }
                    }
                }
                else
                {
                    // Fades back in only once the size is more than 1 above target. The flag flips
                    // back when alpha passes 0.99.
                    if (newCamera.orthographicSize - TargetZoom > 1)
                    {
                        alphaColor = Mathf.Lerp(alphaColor, 1, Time.deltaTime);
                        for (int i = foregroundSpriteRenderers.Length - 1; i >= 0; i--)
                        {
                            if (foregroundSpriteRenderers[i].gameObject.activeSelf)
                                foregroundSpriteRenderers[i].color = new Color(1f, 1f, 1f, alphaColor);
                        }
                    }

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
                    // Objects are deactivated within 0.1 of the target size and reactivated once
                    // the size is more than 0.1 above it.
                    if (newCamera.orthographicSize - TargetZoom < 0.1f)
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
                    if (newCamera.orthographicSize - TargetZoom > 0.1f)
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

        #endregion disable foreground


        #region point to point camera behave

        [SerializeField]
        private float changePosSpeed = 0.5f;

        /// <summary>
        /// Compared against squared distance; for example, 0.2 becomes 0.04.
        /// </summary>
        public float distanceToReachTarget = 0.2f;
        public float distanceToBackFirstPos = 1.5f;

        /// <summary>
        /// Two phases: outbound toward targetPosition while returnFirstPos is false, and back to
        /// firstPosition after a delay when it is true.
        /// </summary>
        private void MoveCameraToTargetPosition()
        {
            if (changeCameraPos)
            {
                if (!returnFirstPos)
                {
                    if (!waitToChangeCamera)
                        return;
                    
                    cameraCurrentPosition = transform.position;
                    // Moves only while the top, right and left edges stay inside the bounds; the
                    // bottom is not tested. Once an edge crosses, movement ends as if the target
                    // were reached.
                    if (cameraCurrentPosition.y + cameraSides.y < topBound && cameraCurrentPosition.x + cameraSides.x < rightBound && cameraCurrentPosition.x - cameraSides.x > leftBound)
                    {
                        transform.position = Vector3.Lerp(transform.position, targetPosition.position + offset, Time.deltaTime * changePosSpeed);
                    }
                    else
                    {
                        changeCameraPos = false;

                        if (!stayOnCutScene)
                            GameStatusData.Instance.StatusOfGame = GameStatus.InGame;

                        CameraTypes = nextTypeAfterMoving;
                    }

                    
                    // The x difference is signed, so this also holds whenever the camera is at or
                    // left of the target.
                    if (transform.position.x - targetPosition.position.x < distanceToReachTarget * 3)
                    {
                        changePosSpeed = Mathf.Lerp(changePosSpeed, 1, Time.deltaTime);
                    }


                    if ((transform.position - (targetPosition.position + offset)).sqrMagnitude < distanceToReachTarget * distanceToReachTarget)
                    {
                        changeCameraPos = false;

                        if (!stayOnCutScene)
                            GameStatusData.Instance.StatusOfGame = GameStatus.InGame;

                        CameraTypes = nextTypeAfterMoving;
                    }
                }
                else
                {
                    // The return needs the start delay done, the target reached and BackTimer
                    // finished.
                    if (waitToChangeCamera && ReachToTarget && readyToBackAfterDelayTime)
                    {
                        // 1.21 is 1.1 squared: stepping stops within 1.1 units while the size
                        // eases back to FirstZoom.
                        if ((transform.position - (firstPosition.position + offset)).sqrMagnitude > 1.21f)
                        {
                            transform.position = Vector3.Lerp(transform.position, firstPosition.position + offset, Time.deltaTime * changePosSpeed);
                            newCamera.orthographicSize = Mathf.LerpUnclamped(newCamera.orthographicSize, FirstZoom, Time.deltaTime * zoomSpeed);
                        }

                        if ((transform.position - (firstPosition.position + offset)).sqrMagnitude < distanceToBackFirstPos * distanceToBackFirstPos)
                        {
                            CameraIsReturned = true;
                        }
                    }
                }

                // Checked every frame while changeCameraPos is set. In return mode a new BackTimer
                // starts on each frame spent within 1.15 units.
                if ((transform.position - (targetPosition.position + offset)).sqrMagnitude < 1.1500f * 1.1500f)
                {
                    ReachToTarget = true;

                    if (returnFirstPos)
                    {
                        StartCoroutine(BackTimer());
                    }
                }
            }
        }

        private IEnumerator BackTimer()
        {
            yield return Yielding.Get(delayTimeToBackToFirstPos);
            readyToBackAfterDelayTime = true;
        }


        public bool returnFirstPos;

        private void OnZoomBack(CameraType _cameraType)
        {
            // Restores the half-extents from Start. Any type other than Follower leaves the camera
            // in StandAlone.
            cameraResolution = resolutionCache;
            cameraSides = cameraSideCache;

            if (_cameraType == CameraType.Follower)
            {
                CameraTypes = CameraType.Follower;
            }
        }

        #endregion point to point camera behave


        #region camera follow target behaves

        /// <summary>
        /// x holds the screen height and y the screen width.
        /// </summary>
        private Vector2 cameraResolution;
        
        /// <summary>
        /// World-space half-width in x and half-height in y.
        /// </summary>
        private Vector2 cameraSides;

        private bool waitToChangeCamera;

        /// <summary>
        /// When true, the game status is left InCutScene after point-to-point movement ends.
        /// </summary>
        private bool stayOnCutScene;

        private void GetCameraVector()
        {
            cameraResolution = new Vector2(Screen.height, Screen.width);
            // Half-height equals the orthographic size, and half-width scales it by width/height.
            // Example: 1920x1080 at size 5 gives (1920*5/1080, 5) = (8.89, 5).
            cameraSides = new Vector2((cameraResolution.y * newCamera.orthographicSize / cameraResolution.x), newCamera.orthographicSize);
            cameraBottomLeft = newCamera.ScreenToWorldPoint(new Vector3(0, 0, newCamera.nearClipPlane));
        }

        private void FollowTheTarget()
        {
            if (!changeCameraPos)
            {
                cameraCurrentPosition = transform.position;
                // followSpeed eases with factor deltaTime*10 toward 0.1 within 0.25 units of the
                // target, or toward 5 otherwise.
                followSpeed = Mathf.Lerp(followSpeed, Mathf.Abs(cameraCurrentPosition.x - followTarget.position.x) < 0.25 ? 0.1f : 5f, Time.deltaTime * 10f);

                if (followTarget.position.x > transform.position.x)//1
                {
                    // Moves right only while the right edge is inside the bound. Otherwise it
                    // corrects only a left edge that has slipped past leftBound.
                    if (cameraCurrentPosition.x + cameraSides.x < rightBound)
                    {
                        cameraCurrentPosition = Vector3.Lerp(CameraCurrentPos, TargetToFollow, followSpeed * Time.deltaTime);
                    }
                    else
                    {
                        if (cameraCurrentPosition.x - cameraSides.x < leftBound)
                        {
                            cameraCurrentPosition = new Vector3(leftBound + cameraSides.x, cameraCurrentPosition.y, cameraCurrentPosition.z);
                        }
                    }
                }

                if (followTarget.position.x < transform.position.x)//2
                {
                    // Mirror of the rightward case. When the target is exactly at the camera's x,
                    // neither branch runs and the position is unchanged.
                    if (cameraCurrentPosition.x - cameraSides.x > leftBound)
                    {
                        cameraCurrentPosition = Vector3.Lerp(CameraCurrentPos, TargetToFollow, followSpeed * Time.deltaTime);
                    }
                    else
                    {
                        if (cameraCurrentPosition.x + cameraSides.x > rightBound)
                        {
                            cameraCurrentPosition = new Vector3(rightBound - cameraSides.x, cameraCurrentPosition.y, cameraCurrentPosition.z);
                        }
                    }
                }


                transform.position = cameraCurrentPosition;
            }
            else
            {
                // While a point-to-point move is pending, following pauses and Zoom drives the
                // camera.
                Zoom();
            }

            // Parallax runs only from here, so it updates only in Follower mode.
            EnvironmentParallaxView();
        }

        private float GetNewPosition()
        {
            float xDistance = Mathf.Abs(followTarget.position.x - SelectedObject.position.x);

            // Midpoint of the two x values. Example: target at 4 and selected object at 10 give a
            // distance of 6, so 4 + 3 = 7.
            return followTarget.position.x > SelectedObject.position.x ? followTarget.position.x - (xDistance / 2) : followTarget.position.x + (xDistance / 2);
        }

        #endregion camera follow target behaves


        #region parallax

        /// <summary>
        /// creat illusion of deep
        /// </summary>
        private void EnvironmentParallaxView()
        {
            if (!hasParallaxView)
                return;

            cameraCurrentPosition = transform.position;

            if (background.Length != 0)
            {
                for (int i = 0; i < background.Length; i++)
                {
                    backGroundPosition = cameraCurrentPosition.x;
                    // Absolute placement: the layer's authored x is discarded, and assigning a
                    // Vector2 sets z to 0.
                    background[i].position = new Vector2(backGroundPosition * backgroundRange, background[i].position.y);
                }
            }
            
            if (middleGround.Length != 0)
            {
                for (int i = 0; i < middleGround.Length; i++)
                {
                    middleGroundPosition = cameraCurrentPosition.x;
                    middleGround[i].position = new Vector2(middleGroundPosition * middleGroundRange, middleGround[i].position.y);
                }
            }
            
            if (foreground.Length != 0)
            {
                for (int i = 0; i < foreground.Length; i++)
                {
                    foregroundPosition = cameraCurrentPosition.x;
                    foreground[i].position = new Vector2(foregroundPosition * foregroundRange, foreground[i].position.y);
                }
            }
        }

        #endregion parallax

        /// <summary>
        /// Fixed z for every camera position this class writes.
        /// </summary>
        private const float Depth = -10;

        private Vector2 resolutionCache;
        private Vector2 cameraSideCache;

        /// <summary>
        /// Shared by the fade-out and fade-in, so each fade resumes from the last alpha.
        /// </summary>
        private float alphaColor;

        private void GetSwitchStatus(bool status)
        {
            // The switch only pauses or resumes point-to-point movement; other modes ignore it.
            if (CameraTypes == CameraType.MovePointToPoint)
            {
                changeCameraPos = status;
            }
        }
    }
}
