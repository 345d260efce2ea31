/*
 * Shows the face to remember. At start it takes each face part's current index, and every frame it
 * puts that part's image at the stored index into the matching faceDetail slot. targetIndex must
 * already hold at least as many entries as faceDetail.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.FaceDetection.Script
{
    public class FdTargetFace : MonoBehaviour
    {
        public FdContent[] faceContents;
        public int[] targetIndex;
        public Image[] faceDetail;

        private void Start()
        {
            faceContents = FindObjectsOfType<FdContent>();
            for (var i = 0; i < faceDetail.Length; i++)
            {
                targetIndex[i] = faceContents[i].indexNow;
            }
        }

        private void Update()
        {
            GetContent();
        }

        private void GetContent()
        {
            for (var i = 0; i < faceDetail.Length; i++)
            {
                faceDetail[i].sprite = faceContents[i].contentImages[targetIndex[i]].sprite;
            }
        }
    }
}
