/*
 * Makes an item follow the held pointer by easing toward a target on each physics step, then, on
 * release, nudges that target and eases toward a fixed tilt. Press and release only set the flags
 * that FixedUpdate reads, and both are ignored unless the level manager allows play.
 */
using UnityEngine;

namespace Season1.MiniGames.SearchObject.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class SearchObjectItems : MonoBehaviour
    {
        [SerializeField] ZalvaFen.Managers.AudioData itemAudioData;

        Camera newCamera;

        Vector3 MousePos => newCamera.ScreenToWorldPoint(Input.mousePosition);

        bool touched;
        bool canRotate;

        [SerializeField] float speed = 10.0f;

        Vector3 firstPos;

        Vector3 target;

        bool readyToMove;
        private void Start()
        {
            newCamera = Camera.main;
        }

        Quaternion newRotation;

        float degree;

        private void FixedUpdate()
        {
            if (readyToMove)
            {
                // Inside FixedUpdate, deltaTime is the fixed step, so with speed 10 and a 0.02 s
                // step the unclamped factor is 0.2 and each step closes a fifth of the gap.
                // Rotation advances only on these steps.
                transform.SetPositionAndRotation(Vector3.LerpUnclamped(transform.position,
                target, speed * Time.deltaTime), Quaternion.LerpUnclamped(transform.rotation, newRotation, 0.1f));

                // Movement stops within 0.02 units of the target, the square root of 0.0004.
                if ((transform.position - target).sqrMagnitude < 0.0004f)
                {
                    readyToMove = false;
                }
            }

            if (Input.GetMouseButton(0) && touched)
            {
                readyToMove = true;
                target = MousePos;
                target.z = transform.position.z;
            }

            if (!canRotate)
            {
                return;
            }

            newRotation = Quaternion.AngleAxis(20.0f, Vector3.back);
        }

        private void OnMouseDown()
        {
            if (!SearchObjectLevelManager.instance.CanPlay) return;

            touched = true;
            firstPos = MousePos;
            ZalvaFen.Managers.SoundManagerData.Instance.PlayFx(itemAudioData, 0f);
        }

        private void OnMouseUp()
        {
            if (!SearchObjectLevelManager.instance.CanPlay) return;

            touched = false;
            // Nudges the resting point by a tenth of the press position; for example, a press at
            // (2, 1) adds (0.2, 0.1).
            target += firstPos * 0.1f;
            canRotate = true;
        }
    }
}
