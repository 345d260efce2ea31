/*
 * Handles tool contact with a group of Tooth children using DentistLevelManager's current tool
 * type and counts how many teeth are still dirty. It reacts only when the entering collider
 * carries a ParticleEffect. Oil and salt make Tartar and Yellow teeth affectable, and the brush
 * then fades them. Brushing a Tartar tooth also drives the patient's eye closing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class ToothController : MonoBehaviour
    {
        public List<Tooth> teeth;
        public float effectTime = .5f;
        private int dirtyTeeth;
        private bool isCleaned;

        void Start()
        {
            // The inspector list is replaced by the Tooth components found in children, and
            // dirtyTeeth starts at their count.
            teeth = new List<Tooth>();
            teeth.AddRange(GetComponentsInChildren<Tooth>());
            dirtyTeeth = teeth.Count;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            for (int i = 0; i < teeth.Count; i++)
            {
                var tooth = teeth[i];
                if (other.GetComponent<ParticleEffect>())
                {
                    switch (tooth.toothType)
                    {
                        case ToothTypes.Yellow:
                            // Yellow teeth react only once at most one dirty tooth is left; with
                            // three teeth, two must first be counted clean.
                            if (dirtyTeeth >= 2) continue;

                            switch (DentistLevelManager.instance.toolType)
                            {
                                case ToolsType.Salt:
                                    // effectTime is shared by all Yellow teeth and only falls
                                    // here, so from the default 0.5 several salt contacts are
                                    // needed before a tooth turns affectable.
                                    effectTime -= 0.1f;
                                    if (effectTime < 0)
                                    {
                                        tooth.CanAffect(true);
                                    }
                                    break;
                                case ToolsType.ToothBrash:
                                    if (tooth.CanBeAffected)
                                    {
                                        tooth.ChangeState(true);
                                    }
                                    break;
                            }
                            if (tooth.ToothIsCleaned)
                            {
                                dirtyTeeth--;
                            }
                            break;
                        case ToothTypes.Tartar:
                            switch (DentistLevelManager.instance.toolType)
                            {
                                case ToolsType.ToothBrash:
                                    if (tooth.CanBeAffected)
                                    {
                                        tooth.ChangeState(true);
                                        if (!tooth.ToothIsCleaned)
                                        {
                                            // The eye stays closed while the brushed Tartar tooth
                                            // is still dirty and reopens once the tooth reads
                                            // clean.
                                            DentistLevelManager.instance.EyeClosing(true);
                                        }
                                        else
                                        {
                                            DentistLevelManager.instance.EyeClosing(false);
                                            // isCleaned is one flag for the whole controller, so
                                            // the Tartar branch lowers dirtyTeeth only once.
                                            if (!isCleaned)
                                            {
                                                dirtyTeeth--;
                                                isCleaned = true;
                                            }
                                        }

                                    }
                                    break;
                                case ToolsType.Oil:
                                    tooth.CanAffect(true);
                                    break;
                            }
                            break;
                    }

                }
            }
        }

    }
}
