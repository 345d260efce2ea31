/*
 * One piece of the turbine picture. It shows a window of the image through its own copy of the
 * renderer's material, whose texture scale is the window's size and whose texture offset is the
 * slice shown, and it remembers the first offset it is given as its true place. A tap selects the
 * piece, or swaps slices with the piece already selected and clears the selection; when a swap
 * puts every slice in its true place, the level manager's game is done.
 */
using UnityEngine;

namespace MiniGames.Turbine.Script
{
    public class TuPuzzleSelection : MonoBehaviour
    {
        private TuLevelManager levelManager;
        private Material material;
        private Vector2 trueOffset;

        public void CreatPuzzlePics(int puzzleSize)
        {
            levelManager = GetComponentInParent<TuLevelManager>();
            material = GetComponent<Renderer>().material;
        }

        public void AssignImage(Vector2 size, Vector2 offset)
        {
            material.mainTextureScale = size;
            trueOffset = offset;
            AssignMyImage(offset);
        }

        public void AssignMyImage(Vector2 offset)
        {
            material.mainTextureOffset = offset;
        }

        public Vector2 GetImageOffset()
        {
            return material.mainTextureOffset;
        }

        public bool CheckTruePlace()
        {
            return GetImageOffset() == trueOffset;
        }

        private void OnMouseDown()
        {
            var selected = levelManager.GetSelection();
            if (selected == null)
            {
                levelManager.SetSelection(this);
                return;
            }

            var offset = selected.GetImageOffset();
            selected.AssignMyImage(GetImageOffset());
            AssignMyImage(offset);
            levelManager.SetSelection(null);
            if (levelManager.CheckBoard())
                levelManager.GameIsDone = true;
        }
    }
}
