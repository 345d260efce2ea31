/*
 * Moves an iris toward the pointer while the left mouse button is held, clamped to a small square,
 * and eases it back to centre when the button is released. Releasing the button also hides the
 * closedEyes object.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeIrisController : MonoBehaviour
    {
        public GameObject closedEyes;
        
        private Camera myCamera;
        private Transform tr;
        private Vector2 touch;
        private Vector2 target;
        public float speedMove;
        [Range(0.00f, 1.00f)]
        public float limitMove;

        /// <summary>
        /// The pointer's world position relative to this object; the Vector3 result is narrowed to
        /// Vector2, dropping z.
        /// </summary>
        private Vector2 Touch => myCamera.ScreenToWorldPoint(Input.mousePosition) - tr.position ;
        
        private void Awake()
        {
            tr = transform;
            myCamera = Camera.main;
        }
        private void FixedUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                touch = Touch;
                // Each axis is clamped to [-limitMove, limitMove], e.g. limitMove 0.3 and touch
                // (1.2, -0.1) give target (0.3, -0.1).
                target = new Vector3(Mathf.Clamp(touch.x,-limitMove,limitMove),Mathf.Clamp(touch.y,-limitMove, limitMove), 0);
            }
            else
            {
                target = Vector2.zero;
                closedEyes.SetActive(false);
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so each physics tick
            // covers that step times speedMove of the remaining distance.
            tr.localPosition=Vector3.Slerp(tr.localPosition,target,Time.deltaTime*speedMove);
        }
    }
}
