/*
 * Controls one fingerprint piece. It first turns itself to a random start angle and only then
 * accepts mouse-drag rotation. Every frame it tells the level manager whether it sits within ten
 * degrees of upright, and once the level manager sets CheckAndScan it pins itself at zero. A hint
 * turns it smoothly back toward upright.
 */
using System.Collections;
using UnityEngine;

namespace MiniGames.Fingerprint.Script
{
    public class FpRotateImage : MonoBehaviour
    {
        private const float RotSpeed = 100f;
        
        private FpLevelManager fingerLevelManager;
        private float trueRotate;
        private SpriteRenderer spriteRenderer;

        /// <summary>
        /// False while the piece turns to its start angle and true afterwards, which enables
        /// dragging and angle reporting.
        /// </summary>
        private bool isRotating;
        /// <summary>
        /// These two flags make sure each move into or out of the aligned range is reported once
        /// rather than every frame.
        /// </summary>
        private bool increaseNumber;
        private bool decreaseNumber;

        public float speedHint = 5f;
        public float targetAngle;
        public bool dontUseHint;
        private float angle;
        private readonly WaitForEndOfFrame wait = new WaitForEndOfFrame();
        

        private void Start()
        {
            fingerLevelManager = FindObjectOfType<FpLevelManager>();
            spriteRenderer = GetComponent<SpriteRenderer>();
            // The magnitude is 25 to 149 degrees with a random sign, so a piece never starts
            // aligned.
            targetAngle = Random.Range(25, 150) * (Random.Range(0, 2) == 0 ? -1 : 1);
       
        }

        private void Update()
        {
            Rotate();
            TrueRotation();
            CheckIfIsTrue();
        }

        public void ColorChanging()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = Color.green;
        }

        private void CheckIfIsTrue()
        {
            if (fingerLevelManager.CheckAndScan == false) return;
            transform.eulerAngles = Vector3.zero;
        }

        private void Rotate()
        {
            if (isRotating) return;
            // Mathf.LerpAngle clamps its factor to 1, so once Time.time passes one second the
            // piece is set straight to the target angle.
            angle = Mathf.LerpAngle(transform.localEulerAngles.z, targetAngle, Time.time);
            transform.localEulerAngles= new Vector3(0, 0,angle);
            
            if (targetAngle > 0)
            {
                if (targetAngle - transform.localEulerAngles.z < 5)
                    isRotating = true;
            }
            else if (targetAngle < 0)
                if (Mathf.Abs(transform.localEulerAngles.z-targetAngle-360)<5) isRotating = true;

        }

        private void OnMouseDrag()
        {
            if (fingerLevelManager.CheckAndScan == false && isRotating)
            {
                var rotX = Input.GetAxis("Mouse X") * RotSpeed * Mathf.Deg2Rad;
                var rotY = Input.GetAxis("Mouse Y") * RotSpeed * Mathf.Deg2Rad;
                // The sign depends on which half of the screen the cursor is in, so circling the
                // centre in one direction turns the piece the same way; one unit of mouse axis
                // turns it about 1.75 degrees.
                if (Input.mousePosition.x < Screen.width / 2)
                {
                    transform.Rotate(Vector3.forward, -rotY);
                }
                else if (Input.mousePosition.x > Screen.width / 2)
                {
                    transform.Rotate(Vector3.forward, +rotY);
                }
                if (Input.mousePosition.y < Screen.height / 2)
                {
                    transform.Rotate(Vector3.forward, +rotX);
                }
                else if (Input.mousePosition.y > Screen.height / 2)
                {
                    transform.Rotate(Vector3.forward, -rotX);
                }
            }
        }

        private void TrueRotation()
        {
            trueRotate = transform.rotation.eulerAngles.z;
            if (isRotating)
            {
                // Within 10 degrees either side of zero counts as aligned; exactly 0 falls in
                // neither range and leaves the count unchanged.
                if (trueRotate > 0 && trueRotate<=10)
                {
                    if(!increaseNumber)
                    {fingerLevelManager.GetTrueRotate(+1);
                        increaseNumber = true;
                        decreaseNumber = false;
                    }
                    
                }
                if (trueRotate > 10 && trueRotate <350)
                {
                    if (!decreaseNumber)
                    {
                        fingerLevelManager.GetTrueRotate(-1);
                        decreaseNumber = true;
                        increaseNumber = false;
                    }
                        
                }
                if (trueRotate >= 350 && trueRotate < 360)
                {
                    if (!increaseNumber)
                    {
                        fingerLevelManager.GetTrueRotate(+1);
                        increaseNumber = true;
                        decreaseNumber = false;
                    }
                        
                }
            }
        }

        public void UseHint()
        {
            StartCoroutine(HintToUse());
            dontUseHint = true;
        }

        private IEnumerator HintToUse()
        {
            // The target is a near-zero angle, and the loop stops once the piece is within 10
            // degrees of it, moving at speedHint degrees per second.
            var target = new Vector3(0, 0, Time.deltaTime* Mathf.Deg2Rad);
            spriteRenderer.color = Color.white;
            while (Vector3.Distance(transform.localEulerAngles, target) > 10f)
            {
                yield return wait;
                transform.localEulerAngles = Vector3.MoveTowards(transform.localEulerAngles, target, speedHint *Time.deltaTime);
            }
        }
    }
}
