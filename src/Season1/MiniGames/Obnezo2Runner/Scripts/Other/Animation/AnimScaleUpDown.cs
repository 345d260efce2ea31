/*
 * Pulses an object's scale between minSize and maxSize. A coroutine flips a target size every
 * scaleTime while AutoStart is true, and Update eases localScale toward that target each frame.
 * Setting AutoStart stops the last loop before it starts one, so CancelScaleChange sets the
 * target back to one and ends the loop at once.
 */
using System.Collections;
using UnityEngine;
using ZalvaFen.Managers;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Other.Animation
{
    public class AnimScaleUpDown : MonoBehaviour
    {
        [Range(0.5f, 2f)] [SerializeField] private float maxSize = 1.2f;
        [Range(0f, 1f)] [SerializeField] private float minSize = 0.9f;
        [Range(0.1f, 2f)] [SerializeField] private float scaleTime = 0.3f;
        [SerializeField] private bool autoStart;
        private Vector3 tempSize = new Vector3(1, 1, 1);
        private Coroutine scaleRoutine;

        public bool AutoStart
        {
            get => autoStart;
            set
            {
                autoStart = value;
                StartToChangeScale();
            }
        }
    
        private void Start()
        {
            AutoStart = autoStart;
        }
        private void StartToChangeScale()
        {
            if (scaleRoutine != null)
                StopCoroutine(scaleRoutine);
            scaleRoutine = StartCoroutine(StartChangeScale());
        }

        public IEnumerator StartChangeScale()
        {
            while (AutoStart)
            {
                yield return Yielding.Get(scaleTime);
                ScaleChange();
            }
        }

        private void ScaleChange()
        {
            // Toggles by exact float comparison. With the defaults, a target of 1.2 becomes 0.9,
            // and any other value, including the starting 1, becomes 1.2.
            tempSize = tempSize.x.Equals(maxSize) ? new Vector3(minSize, minSize, minSize) : new Vector3(maxSize, maxSize, maxSize);
        }

        public void CancelScaleChange()
        {
            tempSize = new Vector3(1, 1, 1);
            AutoStart = false;
        }
    
        private void Update()
        {
            // Each frame covers 5 times deltaTime of the remaining gap, so the scale approaches
            // the target smoothly instead of snapping.
            transform.localScale = Vector3.Lerp(transform.localScale, tempSize, 5f*Time.deltaTime );
        }
    }
}
