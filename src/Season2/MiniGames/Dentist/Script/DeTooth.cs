/*
 * Fades one dirty-tooth overlay and reports its progress to the DeGameStep singleton. Start
 * subscribes to DeGameStep's initTooth and strokeAction events, so the tooth initializes itself or
 * shows its stroke hint only when DeGameStep's ToothIndex equals this toothIndex.
 * DeToothController sets changeState while a tool touches the mouth. Update lowers the sprite
 * alpha during that time and reports the tooth clean at a threshold.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeTooth : MonoBehaviour
    {
        public enum ToothTypes
        {
            Yellow,
            Tartar,
            Hole,
        }

        public ToothTypes toothType;
        private SpriteRenderer spriteRenderer;
        /// <summary>
        /// Alpha removed per second while changeState is set; with 0.15 and an opaque sprite, alpha
        /// falls from 1 to 0.1 after 6 seconds of contact.
        /// </summary>
        [SerializeField] private float alphaColor = 0.15f;
        private bool changeState;
        public bool canBeAffected;
        public bool toothIsCleaned;
        public int toothIndex;

        [SerializeField] private DeToothController deToothController;

        /// <summary>
        /// Makes CanAffect remove the tooth and play the particle once per initialization; the
        /// initTooth handler clears it again.
        /// </summary>
        private bool remove;

        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();

            DeGameStep.Instance.initTooth +=
                () =>
                {
                    if (DeGameStep.Instance.ToothIndex == toothIndex)
                    {
                        remove = false;
                        DeGameStep.Instance.InitTooth(this);
                    }
                };

            // The event handlers react only to later index changes, so a tooth that is already
            // current initializes and shows its stroke here.
            if (DeGameStep.Instance.ToothIndex == toothIndex)
            {
                DeGameStep.Instance.InitTooth(this);
                ShowStroke();
            }

            DeGameStep.Instance.strokeAction +=
                () =>
                {
                    if (DeGameStep.Instance.ToothIndex == toothIndex)
                    {
                        ShowStroke();
                    }
                };
        }

        private void Update()
        {
            if (toothIsCleaned) return;
            if (!changeState) return;
            var alpha = spriteRenderer.color.a;
            alpha -= alphaColor * Time.deltaTime;
            spriteRenderer.color = new Color(1, 1, 1, alpha);
            // At 0.1 the sprite snaps fully transparent and the tooth is marked clean;
            // toothIsCleaned then stops Update, so the report and effects fire once.
            if (!(alpha <= .1f)) return;
            spriteRenderer.color = new Color(1, 1, 1, 0);
            toothIsCleaned = true;
            DeGameStep.Instance.InitClean(this);
            deToothController.ShowCleanParticle();
            deToothController.HideStroke();
        }

        public void CanAffect(bool state)
        {
            canBeAffected = state;
            if (DeGameStep.Instance.ToothIndex != toothIndex || remove) return;

            DeGameStep.Instance.RemoveFromList(this);
            remove = true;
            deToothController.ShowCleanParticle();
            deToothController.HideStroke();
        }

        public void ChangeState(bool state)
        {
            changeState = state;
        }

        public void ShowStroke()
        {
            deToothController.ShowStroke();
        }
    }
}
