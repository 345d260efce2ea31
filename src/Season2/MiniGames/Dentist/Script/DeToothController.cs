/*
 * Relays tool contact on the mouth collider to the listed DeTooth components, choosing by
 * DeLevelManager's current tool type. It also plays the clean effects and stroke animation those
 * teeth request. The entering collider is not inspected; only the active tool decides which teeth
 * react. Oil, salt and water make Tartar, Hole and Yellow teeth affectable, while brush contact
 * starts and stops fading on affectable teeth.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class DeToothController : MonoBehaviour
    {
        public List<DeTooth> teeth = new List<DeTooth>();
        [SerializeField] private ParticleSystem particle;
        [SerializeField] private bool hasStroke;
        [SerializeField] private GameObject stroke;
        [SerializeField] private Animator strokeAnimator;

        [SerializeField] private AudioClip winkAudioClip;
        
        /// <summary>
        /// Animator state hashes are computed once, so Play skips string lookups on each call.
        /// </summary>
        private readonly int showStroke = Animator.StringToHash("ShowStroke");
        private readonly int hideStroke = Animator.StringToHash("HideStroke");

        private void OnTriggerEnter2D(Collider2D _other)
        {
            switch (DeLevelManager.instance.toolType)
            {
                // The brush fades only teeth whose canBeAffected was set by a matching tool, so a
                // Tartar tooth must be touched with oil before brushing removes it.
                case DeLevelManager.ToolsType.ToothBrash:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].canBeAffected)
                        {
                            teeth[i].ChangeState(true);
                        }
                    }
                    break;
                // CanAffect marks the tooth affectable and, for the tooth matching DeGameStep's
                // ToothIndex, removes it from DeGameStep's list and plays the clean particle once.
                case DeLevelManager.ToolsType.Oil:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].toothType == DeTooth.ToothTypes.Tartar)
                        {
                            teeth[i].CanAffect(true);
                        }
                    }
                    break;
                case DeLevelManager.ToolsType.Salt:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].toothType == DeTooth.ToothTypes.Hole)
                        {
                            teeth[i].CanAffect(true);
                        }
                    }
                    break;
                case DeLevelManager.ToolsType.Water:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].toothType == DeTooth.ToothTypes.Yellow)
                        {
                            teeth[i].CanAffect(true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Ending contact clears changeState and pauses the alpha fade; for oil and salt this
        /// applies to every Tartar or Hole tooth, and water leaves teeth as they are.
        /// </summary>
        private void OnTriggerExit2D(Collider2D _other)
        {
            switch (DeLevelManager.instance.toolType)
            {
                case DeLevelManager.ToolsType.ToothBrash:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].canBeAffected)
                        {
                            teeth[i].ChangeState(false);
                        }
                    }
                    break;
                case DeLevelManager.ToolsType.Oil:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].toothType == DeTooth.ToothTypes.Tartar)
                        {
                            teeth[i].ChangeState(false);
                        }
                    }
                    break;
                case DeLevelManager.ToolsType.Salt:
                    for (int i = 0; i < teeth.Count; i++)
                    {
                        if (teeth[i].toothType == DeTooth.ToothTypes.Hole)
                        {
                            teeth[i].ChangeState(false);
                        }
                    }
                    break;
                case DeLevelManager.ToolsType.Water:
                    break;
            }
        }

        /// <summary>
        /// Called by DeTooth when a tooth is finished; plays the particle and the wink clip at this
        /// controller's position.
        /// </summary>
        public void ShowCleanParticle()
        {
            particle.Play();
            AudioSource.PlayClipAtPoint(winkAudioClip, transform.position);
        }

        public void ShowStroke()
        {
            // The stroke object is activated before playing so the animation is visible;
            // HideStroke only plays the hide state and leaves the object active.
            stroke.SetActive(true);
            strokeAnimator.Play(showStroke);
        }

        public void HideStroke()
        {
            strokeAnimator.Play(hideStroke);
        }
    }
}
