/*
 * Drives a looping scan animation at speed × 0.2 and, if a text is set, a percentage that climbs
 * by speed units per second and wraps once it passes 99; with speed 10 it goes from 0 to 99 in
 * about ten seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.Fingerprint.Script
{
    public class FpStates : MonoBehaviour
    {
        private Animator animator;
        public Text stateText;
        
        [Range(1, 10)] public float speed;
        private int percentage;
        private float progress;
        private bool isStateTextNotNull;

        private void Start()
        {
            animator = GetComponent<Animator>();
            
            animator.speed = speed*.2f;
            isStateTextNotNull = stateText != null;
        }

        private void Update()
        {
            if (!isStateTextNotNull) return;
            progress += Time.deltaTime * speed;
            percentage = Mathf.FloorToInt(progress);
            stateText.text = percentage + "%";
            if(progress > 99) progress = 0;

        }
    }
}
