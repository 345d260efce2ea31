/*
 * Drags an item by having FixedUpdate ease its position toward a target that is refreshed from the
 * pointer while held, and after release eases its rotation toward a fixed tilt. Press and release
 * only set flags and a nudge, and both are skipped when the season-two level manager's singleton
 * disallows play.
 */
using UnityEngine;

namespace Season1.MiniGames.SearchObject.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Season2SearchObjectItems : MonoBehaviour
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
                transform.SetPositionAndRotation(Vector3.LerpUnclamped(transform.position,
                target, speed * Time.deltaTime), Quaternion.LerpUnclamped(transform.rotation, newRotation, 0.1f));

                if ((transform.position - target).sqrMagnitude < 0.0004f)
                {
                    readyToMove = false;
                }
            }

            if (Input.GetMouseButton(0) && touched)
            {
                // The target is refreshed after the movement step, so each step chases the pointer
                // position sampled one step earlier.
                readyToMove = true;
                target = MousePos;
                // The pointer has zero depth, so ScreenToWorldPoint returns a point on the
                // camera's plane; resetting z keeps the item in its own plane.
                target.z = transform.position.z;
            }

            if (!canRotate)
            {
                return;
            }

            // canRotate is never cleared, so after the first release every later drag also blends
            // toward this 20-degree tilt about Vector3.back.
            newRotation = Quaternion.AngleAxis(20.0f, Vector3.back);
        }

        private void OnMouseDown()
        {
            if (!ZalvaFen.MonoBehaviourSingleton<Season2SearchObjectLevelManager>.Instance.CanPlay) return;

            touched = true;
            firstPos = MousePos;
            ZalvaFen.Managers.SoundManagerData.Instance.PlayFx(itemAudioData, 0f);
        }

        private void OnMouseUp()
        {
            if (!ZalvaFen.MonoBehaviourSingleton<Season2SearchObjectLevelManager>.Instance.CanPlay) return;

            touched = false;
            target += firstPos * 0.1f;
            canRotate = true;
        }
    }
}
