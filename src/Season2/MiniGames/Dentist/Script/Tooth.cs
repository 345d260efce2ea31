/*
 * Fades a tooth sprite's alpha each frame while cleaning is switched on, and marks the tooth
 * cleaned for good once alpha reaches 0.1. Other code toggles the affectable and cleaning flags.
 */
using UnityEngine;  
using UnityEngine.UI;  

namespace Season2.MiniGames.Dentist.Script
{
    public class Tooth : MonoBehaviour
    {
        public ToothTypes toothType;
        public bool CanBeAffected { get; private set; }
        public bool ToothIsCleaned { get; private set; }
        /// <summary>
        /// Alpha lost per second, so a fully opaque sprite needs about 9 seconds to reach 0.1.
        /// </summary>
        private float _alphaColor = .1f;

        private SpriteRenderer spriteRenderer;
        
        bool changeState;


        // Start is called before the first frame update
        void Start()
        {
             spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            if (ToothIsCleaned)
                return;

            if (!changeState)
                return;


            float alpha = spriteRenderer.color.a;
            alpha -= _alphaColor * Time.deltaTime;
            // RGB is reset to white every frame, so only alpha carries the fade.
            spriteRenderer.color = new Color(1f, 1f, 1f, alpha);

            // Nothing clears this flag, so the first check above then ends every later Update.
            if (alpha <= .1f)
                ToothIsCleaned = true;
        }

        public void CanAffect(bool state)
        {
            CanBeAffected = state;
        }

        public void ChangeState(bool state)
        {
            changeState = state;
        }

        
    }
}
