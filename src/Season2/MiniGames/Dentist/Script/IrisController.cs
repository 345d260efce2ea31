/*
 * Moves an iris toward the pressed mouse position within a small square and recenters it on
 * release, hiding the closedEyes object then.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class IrisController : MonoBehaviour
    {
        public GameObject closedEyes;
        private Camera myCamera;
        private Transform tr;
        private Vector2 touch, target;
        public float speedMove;
        [Range(0, 1)]
        public float limitMove;

        Vector2 Touch
        {
            get
            {
                return (Vector2)(myCamera.ScreenToWorldPoint(Input.mousePosition)) - (Vector2)tr.position;
            }
        }

        void Awake()
        {
            tr = transform;
            myCamera = Camera.main;
        }

        void FixedUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                touch = Touch;
                // Each axis is clamped separately, so with limitMove 0.3 a press two units right
                // and one unit up targets (0.3, 0.3).
                target = new Vector3(
                    Mathf.Clamp(touch.x, -limitMove, limitMove),
                    Mathf.Clamp(touch.y, -limitMove, limitMove),
                    0);
            }
            else
            {
                target = Vector2.zero;
                closedEyes.SetActive(false);
            }

            // Slerp by deltaTime times speedMove covers only a fraction of the distance per step,
            // easing the iris toward its target.
            tr.localPosition = Vector3.Slerp(tr.localPosition, target, Time.deltaTime * speedMove);
        }
    }
}
