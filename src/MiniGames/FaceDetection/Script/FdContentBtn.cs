/*
 * Toggles a highlight on a face-part button; the level manager matches contentIndex against the
 * selected index.
 */
using UnityEngine;

namespace MiniGames.FaceDetection.Script
{
    public class FdContentBtn : MonoBehaviour
    {
        public int contentIndex;
        public GameObject selectedImage;

        public void SelectObject(bool isSelected)
        {
            selectedImage.SetActive(isSelected);
        }
    }
}
