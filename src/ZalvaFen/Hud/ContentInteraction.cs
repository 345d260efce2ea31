/*
 * Pages a carousel one step at a time. The buttons move the dots' index within 0 to the child
 * count minus one and report the new index through the dots' action. LateUpdate then slides the
 * content toward that page.
 */
using ZalvaFen.Hud.Interfaces;
using UnityEngine;

namespace ZalvaFen.Hud
{
    /// <summary>
    /// Season carousel: one page per child of content; the page shown is the dots' index.
    /// </summary>
    public class ContentInteraction : MonoBehaviour
    {
        [SerializeField] private Transform content;
        [SerializeField] private float distanceX;
        [SerializeField] private float speed = 5f;

        private IDots iDots;
        private Vector2 targetX;
        private bool move;

        private void Awake()
        {
            iDots = GetComponent<IDots>();
        }

        public void RightButton()
        {
            if (iDots.IndexNow >= content.childCount - 1)
            {
                return;
            }

            ShowPage(iDots.IndexNow + 1);
        }

        public void LeftButton()
        {
            if (iDots.IndexNow < 1)
            {
                return;
            }

            ShowPage(iDots.IndexNow - 1);
        }

        private void ShowPage(int index)
        {
            iDots.IndexNow = index;
            iDots.IndexAction?.Invoke(index);
            // Pages lie distanceX apart toward the left: with distanceX 800, page 2 gives x -1600.
            targetX = new Vector2(distanceX * -index, 0);
            move = true;
        }

        private void LateUpdate()
        {
            if (!move)
            {
                return;
            }

            // Each frame covers speed times deltaTime of the remaining gap, so the motion eases
            // out; because it is unclamped, a factor over 1 overshoots.
            content.localPosition = Vector2.LerpUnclamped(content.localPosition, targetX, speed * Time.deltaTime);
            if (Vector2.Distance(content.localPosition, targetX) >= 0.01f)
            {
                return;
            }

            // Within 0.01 of the page, the slide stops and the content snaps exactly onto it.
            move = false;
            content.localPosition = targetX;
        }
    }
}
