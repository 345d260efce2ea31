/*
 * The icon of a season-two hidden item in the item bar (twin of HiddenObjectUiItems). It draws on
 * the "Ui" sorting layer; ItemSelected turns it white and plays its select animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Season2.MiniGames.ForgingDepot.Script
{
    public class Season2HiddenObjectUiItems : MonoBehaviour
    {
        public int itemIndex;
        public Vector3 ItemPositionInWorld => transform.position;
        [SerializeField] private Image image;
        [SerializeField] private Animator animator;
        private static readonly int UiSelect = Animator.StringToHash("UiSelect");

        private const string UiLayer = "Ui";

        private IEnumerator Start()
        {
            yield return null;
            gameObject.AddComponent<Canvas>().sortingLayerName = UiLayer;
        }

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
