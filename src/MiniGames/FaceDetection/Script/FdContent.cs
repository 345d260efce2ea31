/*
 * Slides a strip of pictures sideways so that one picture sits in view. Start subscribes to the
 * level manager's left and right button events, then a coroutine shows one random picture, waits,
 * and moves to a second random one. Buttons, the reshuffle and hints only change the target index
 * and set move, while LateUpdate eases the content toward that target.
 */
using ZalvaFen.Managers;
using System.Collections;
using UnityEngine;

namespace MiniGames.FaceDetection.Script
{
    public class FdContent : MonoBehaviour
    {
        public float speed = 5f;
        public int countItem;
        public Transform content;
        public int indexNow;
        public bool move;
        private Vector2 targetX;
        public float halfHeightContent;
        public float halfHeightItem;
        public float distanceX;
        private float delay;
        /// <summary>
        /// Set when a hint is used, or when the reshuffle lands on the same picture that was first
        /// shown.
        /// </summary>
        public bool DontUseHint { get; private set; }
        private int firstIndex;

        private int currentIndex;
        public int buttonIndex;

        public SpriteRenderer[] contentImages;
        
        
        private void Start()
        {
            FdLevelManager.instance.leftButton += LeftButton;
            FdLevelManager.instance.rightButton += RightButton;
            move = true;
            delay = FdLevelManager.instance.textTimer;
            FirstShowContents();
        }

        private void FirstShowContents()
        {
            StartCoroutine(ShuffleContents());
        }
        private IEnumerator ShuffleContents()
        {
            indexNow = Random.Range(0, countItem);
            currentIndex = indexNow;
            targetX = new Vector2(CalculateX(indexNow), 0);
            yield return Yielding.Get(delay);
            indexNow = Random.Range(0, countItem);
            targetX = new Vector2(CalculateX(indexNow), 0);
            move = true;
            if (currentIndex == indexNow)
            {
                DontUseHint = true;
            }
        }
        private void LateUpdate()
        {
            if (!move)
                return;
            // An unclamped lerp with factor speed times frame time covers a fixed share of the
            // remaining gap each frame, so the motion slows down near the target.
            content.localPosition =
                Vector2.LerpUnclamped(content.localPosition, targetX, speed * Time.deltaTime);
            // Once within 0.01, the content is snapped exactly onto the target and movement stops,
            // which ends the otherwise endless approach.
            if (Vector2.Distance(content.localPosition, targetX) < 0.01f)
            {
                move = false;
                content.localPosition = targetX;
            }
        }

        private void RightButton(int index)
        {
            // Several strips may share the manager's events, so only the strip whose buttonIndex
            // matches reacts.
            if(buttonIndex != index)
            {
                return;
            }
            if (indexNow >= countItem - 1)
            {
                return;
            }
            indexNow++;
            targetX = new Vector2(CalculateX(indexNow),0);
            move = true;
            FdLevelManager.instance.dotIndex = indexNow;
           
        }
        private void LeftButton(int index)
        {
            if (buttonIndex == index)
            {
                if (indexNow < 1)
                    return;
                indexNow--;
                targetX = new Vector2(CalculateX(indexNow), 0);
                move = true;
                FdLevelManager.instance.dotIndex = indexNow;
            }
        }

        /// <summary>
        /// Each index step shifts the target left by distanceX. For example, with distanceX 2 and
        /// halves 3 and 1, index 0 lands at x 2 and index 1 at x 0.
        /// </summary>
        private float CalculateX(int index)
        {
            return (distanceX * -(index + 1) + halfHeightContent + halfHeightItem);
        }

        public void UseHint(int indexNumber)
        {
            indexNow = indexNumber;
            targetX = new Vector2(CalculateX(indexNow), 0);
            move = true;
            DontUseHint = true;
        }
    }
}
