/*
 * Keeps a UI board over the player every frame. It adds an offset to the player's world position,
 * projects the result through the camera cached in OnEnable, and assigns the screen point to the
 * rect transform.
 */
using UnityEngine;
using ZalvaFen.Character;

namespace ZalvaFen.Hud
{
    public class RectTransformPositionSet : MonoBehaviour
    {
        [SerializeField] private RectTransform boardRectTransform;
        [SerializeField] private Vector3 offset;
        
        private Camera newCamera;

        private Vector2 pos;
        private Vector2 screenPoint;
        
        private void OnEnable()
        {
            newCamera = Camera.main;
        }

        private void Update()
        {
            // pos is a Vector2, so the z of the sum is dropped and WorldToScreenPoint receives z =
            // 0.
            pos = Player.Instance.transform.position+offset;
            screenPoint = newCamera.WorldToScreenPoint(pos);
            boardRectTransform.position = screenPoint;
        }
    }
}
