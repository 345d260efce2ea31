/*
 * Plays the three-stage effect for a found item: a burst where it was tapped, a particle that
 * flies to the item's UI entry, and a burst at that entry on arrival. Items invoke
 * showStartParticle and showMovingParticle through the static instance, and the handler sets
 * TargetPosition beforehand.
 */
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.Events;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    public class HiddenObjectParticle : MonoBehaviour
    {
        public static HiddenObjectParticle instance;
    
        public ParticleSystem startBurstParticle;
        public ParticleSystem movingParticle;
        public ParticleSystem targetBurstPrefab;

        [SerializeField] private AudioData starAudioData;
    
        /// <summary>
        /// Delegates invoked by items; this class attaches its own handlers to them in Start.
        /// </summary>
        public UnityAction<Vector3> showStartParticle;
        public UnityAction<Vector3> showMovingParticle;

        public Vector3 TargetPosition { get; set; }

        /// <summary>
        /// True while the moving particle travels; cleared on arrival.
        /// </summary>
        private bool move;
        private Vector3 pos;
    
        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            showMovingParticle += ShowMovingParticle;
            showStartParticle += ShowStartParticle;
        }

        private void Update()
        {
            if (move)
            {
                // Interpolates with t = deltaTime × 4 (about 0.067 at 60 frames per second), so
                // the steps shrink as the particle closes in.
                movingParticle.transform.position = Vector3.SlerpUnclamped(movingParticle.transform.position,
                    TargetPosition, Time.deltaTime * 4);
                // Arrival compares x and y only, within 0.1 units.
                if (Vector2.Distance(movingParticle.transform.position, TargetPosition) < 0.1f)
                {
                    // The UI entry is coloured on arrival, not at the moment of the tap.
                    HiddenObjectItemHandler.instance.ChangeColorOfUiPrefab();
                    move = false;
                    movingParticle.gameObject.SetActive(false);
                    targetBurstPrefab.gameObject.SetActive(true);
                    startBurstParticle.gameObject.SetActive(false);
                }
            }
        }

        private void ShowMovingParticle(Vector3 firstPos)
        {
            // Both objects are turned off before being moved, so an effect still running from an
            // earlier find stops. The moving one is then turned back on at the new start.
            movingParticle.gameObject.SetActive(false);
            targetBurstPrefab.gameObject.SetActive(false);

            movingParticle.transform.position = firstPos;
            // The target burst is placed now but only shown on arrival.
            targetBurstPrefab.transform.position = TargetPosition;
            SoundManagerData.Instance.PlayFx(starAudioData);
            move = true;
            movingParticle.gameObject.SetActive(true);
        }

        private void ShowStartParticle(Vector3 position)
        {
            startBurstParticle.transform.position = position;
            startBurstParticle.gameObject.SetActive(true);
        }
    }
}
