/*
 * A bridge part that registers with BridgeLevelManager when it starts and, when clicked, snaps
 * into place if it matches the manager's currently requested type.
 */
using UnityEngine;

namespace Season2.MiniGames.Bridge.Script
{
    public class BridgeItem : MonoBehaviour
    {
        public BridgeItemType itemType; 
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private Animator setupAnimator;
        [SerializeField] private ParticleSystem particleSystem;
        [SerializeField] private bool hasTutorial;
        [SerializeField] private AudioClip winkAudio;
        private readonly int setupItem = Animator.StringToHash("SetupItem");
        private bool isSetUp;

        void Start()
        {
            BridgeLevelManager.instance.AddItems(this);
        }

        void OnMouseDown()
        {
            // Clicks count only after the tutorial is done or on the item flagged for the
            // tutorial; a wrong type or a part already set is ignored, and a matching one leaves
            // the manager's list and plays its sound.
            if (BridgeLevelManager.instance.TutorialDone || hasTutorial)
            {
                if (itemType == BridgeLevelManager.instance.typeOfBridgeItem && !isSetUp)
                {
                    isSetUp = true;
                    setupAnimator.Play(setupItem);
                    spriteRenderer.color = Color.white;
                    BridgeLevelManager.instance.RemoveItems(this);
                    BridgeLevelManager.instance.PlaySfxSound(itemType);
                }
            }
        }

        public void PlayParticle()
        {
            particleSystem.gameObject.SetActive(true);
            AudioSource.PlayClipAtPoint(winkAudio, transform.position);
        }
    }
}
