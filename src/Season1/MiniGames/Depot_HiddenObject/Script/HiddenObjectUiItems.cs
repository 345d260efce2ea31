/*
 * UI entry for one item in the item bar. Its world position is the target of the flying particle,
 * and ItemSelected marks it once the particle arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class HiddenObjectUiItems : MonoBehaviour
    {
        public int itemIndex;
        public Vector3 ItemPositionInWorld => transform.position;
        [SerializeField] private Image image;
        [SerializeField] private Animator animator;
        private static readonly int UiSelect = Animator.StringToHash("UiSelect");

        private const string UiLayer = "Ui";

        private Canvas canvas;
        private Camera mainCamera;
        private RectTransform rectTransform;

        /// <summary>
        /// Caches the camera, then one frame later adds its own Canvas and puts it on the "Ui"
        /// sorting layer.
        /// </summary>
        private IEnumerator Start()
        {
            mainCamera = Camera.main;
            yield return null;
            
            canvas = gameObject.AddComponent<Canvas>();
            canvas.sortingLayerName = UiLayer;
            rectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Sets the image to white. UiSelect is triggered only when an animator is assigned and
        /// active and enabled, so otherwise the entry only gets the colour change.
        /// </summary>
        public void ItemSelected()
        {
            image.color = Color.white;
            if (animator && animator.isActiveAndEnabled)
            {
                animator.SetTrigger(UiSelect);
            }
        }
    }
}
