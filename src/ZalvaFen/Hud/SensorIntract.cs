/*
 * Moves a UI element slightly around its starting anchored position to follow input. In the editor
 * it uses the Horizontal and Vertical axes, and on device it uses the accelerometer. efficient
 * scales the offset per axis, and the element eases toward the target at a rate set by speed.
 */
using UnityEngine;
using Input = UnityEngine.Input;

namespace ZalvaFen.Hud
{
   public class SensorIntract : MonoBehaviour
   {
      public RectTransform rectTr;
      public Vector2 firstPos;
      public Vector2 target;
      public float speed = 2f;
      public Vector2 efficient = new Vector2(1, 1);
      private bool canMoveLeft;
      Vector2 ef;
      void Awake()
      {
         rectTr = GetComponent<RectTransform>();
         firstPos = rectTr.anchoredPosition;
      }

      void Update()
      {
         if (Application.isEditor)
         {
            target = firstPos + new Vector2(efficient.x * Input.GetAxis("Horizontal"), efficient.y * Input.GetAxis("Vertical"));
         }
         else
         {
            // Device tilt is snapped to steps of 0.05 so small jitter does not move the target;
            // with efficient (1, 1), an x reading of 0.123 becomes 0.1.
            target = firstPos + new Vector2(efficient.x * SnapTo(Input.acceleration.x, 0.05f), efficient.y * SnapTo(Input.acceleration.y, 0.05f));
         }

         rectTr.anchoredPosition = Vector2.Lerp(rectTr.anchoredPosition, target, speed * Time.deltaTime);
      }

      private static float SnapTo(float a, float snap)
      {
          return Mathf.Round(a / snap) * snap;
      }
   }
}
