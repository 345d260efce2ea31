/*
 * Runs the face memory game. At start it records each face part's current index as the face to
 * remember, and a countdown keeps the player from changing anything until it runs out. After that,
 * the left and right buttons pass the selected part index to whatever listens on leftButton and
 * rightButton, and three dots show the selected part's index. The HUD check compares the current
 * indices with the recorded ones in order, and the hint restores one unhinted part to its recorded
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZalvaFen.Hud;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace MiniGames.FaceDetection.Script
{
    public class FdLevelManager : MonoBehaviour
    {
        private const float Delay = 2f;
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one held.
        /// </summary>
        public static FdLevelManager instance;

        /// <summary>
        /// Signature for the left and right handlers; they receive the index of the currently
        /// selected part.
        /// </summary>
        public delegate void ChooseButton(int buttonIndex);

        public ChooseButton leftButton;
        public ChooseButton rightButton;

        /// <summary>
        /// Stays false during the memorising countdown and turns true when textTimer runs out;
        /// check, hint and both arrow buttons do nothing until then.
        /// </summary>
        [HideInInspector] public bool canMove;

        [Foldout("Contents", true)] 
        public FdContent[] faceContents;
        /// <summary>
        /// The remembered face: one index per entry of faceContents, in the same order, filled once
        /// in AddContentIndex.
        /// </summary>
        public List<int> firstContentIndex;
        public List<int> changedContentIndex;
        
        [Foldout("Ui", true)]
        public FdContentBtn[] btnScripts;

        public int buttonIndex;

        public GameObject[] dots;
        public int dotIndex;
        public Text faceShowTimer;
        public Text showResult;
        public float textTimer;

        private void Awake()
        {
            instance = this;
            MiniGameHudController.Instance.checkEvent += CheckFaceIsTrue;
            MiniGameHudController.Instance.hint += FaceDetectionHint; 
        }

        private void Start()
        {
          StartCoroutine(AddContentIndex());
        }

        private void Update()
        {
            ShowTimer();
        }

        public void SelectContent(int btnIndex)
        {
            buttonIndex = btnIndex;
            foreach (var btn in btnScripts)
                btn.SelectObject(btnIndex == btn.contentIndex);

            for (var i = 0; i < faceContents.Length; i++)
            {
                // Takes the index of the selected part so the dots show its current choice.
                dotIndex = faceContents[btnIndex].indexNow;
            }

            GetDotIndex();
        }

        public void LeftButton()
        {
            if (canMove)
            {
                if (leftButton != null) leftButton(buttonIndex);
            }
            // Redraws the dots from dotIndex as it stands, whether or not the move was allowed.
            GetDotIndex();
        }

        public void RightButton()
        {
            if (canMove)
            {
                if (rightButton != null) rightButton(buttonIndex);
            }
            GetDotIndex();
        }

        private void GetDotIndex()
        {
            // Only values 0 to 2 have a dot; any other value leaves the dots as they were.
            switch (dotIndex)
            {
                case 0:
                    dots[0].SetActive(true);
                    dots[1].SetActive(false);
                    dots[2].SetActive(false);
                    break;
                case 1:
                    dots[0].SetActive(false);
                    dots[1].SetActive(true);
                    dots[2].SetActive(false);
                    break;
                case 2:
                    dots[0].SetActive(false);
                    dots[1].SetActive(false);
                    dots[2].SetActive(true);
                    break;
            }
        }

        IEnumerator AddContentIndex()
        {
            for (var counter = 0; counter < faceContents.Length; counter++)
            {
                var faceContent = faceContents[counter];
                // This runs before the player can move, because canMove starts false and opens
                // only after the countdown.
                firstContentIndex.Add(faceContent.indexNow);
            }
            yield return Yielding.Get(Delay);
        }

        private void ShowTimer()
        {
            textTimer -= Time.deltaTime;
            // Shows the whole seconds left, so 7.4 shows 7; the % 60 keeps the value under a
            // minute.
            var showText = Mathf.Floor(textTimer % 60).ToString(CultureInfo.CurrentCulture);
            faceShowTimer.text = showText;
            if (textTimer >= 0) return;
            faceShowTimer.enabled = false;
            // Each later frame takes textTimer below zero again and repeats these steps, so the
            // timer stays hidden and canMove stays true.
            textTimer = 0;
            canMove = true;
        }

        private void CheckFaceIsTrue()
        {
            if (!canMove) return;
            changedContentIndex.Clear();
            for (var i = 0; i < faceContents.Length; i++)
            {
                changedContentIndex.Add(faceContents[i].indexNow);
            }

            // SequenceEqual needs the same count and the same index at every position, so every
            // part must match.
            if (firstContentIndex.SequenceEqual(changedContentIndex))
            {
                showResult.enabled = true;
                showResult.text = "Yes";
                // Tells the HUD the check succeeded; a wrong answer only shows No.
                MiniGameHudController.Instance.checkNow = true;
            }
            else
            {
                showResult.enabled = true;
                showResult.text = "No";
            }
        }
        
        private void FaceDetectionHint()
        {
            if (canMove == false) return;
            for (var i = 0; i < faceContents.Length; i++)
            {
                if (faceContents[i].DontUseHint == false)
                {
                    // The indices in firstContentIndex line up with faceContents, so the part gets
                    // back its remembered choice; each hint fixes one part.
                    faceContents[i].UseHint(firstContentIndex[i]);
                    break;
                }
            }
           
        }
    }
}
