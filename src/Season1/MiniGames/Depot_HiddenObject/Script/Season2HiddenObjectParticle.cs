/*
 * Particles of the season-two hidden-object game (twin of HiddenObjectParticle), on the item
 * handler's object. A found item gets a start burst at its place; then a moving particle
 * (S2MovingParticle) flies from there to TargetPosition, the found item's icon, and recolors that
 * icon on arrival.
 */
using ZalvaFen;
using ZalvaFen.Managers;
using UnityEngine;

namespace Assets.Season2.MiniGames.ForgingDepot.Script
{
    public class Season2HiddenObjectParticle : MonoBehaviourSingleton<Season2HiddenObjectParticle>
    {
        public ParticleSystem startBurstParticle;
        public S2MovingParticle movingParticle;

        [SerializeField] private AudioData starAudioData;

        public Vector3 TargetPosition { get; set; }

        public void ShowStartParticle(Vector3 position)
        {
            startBurstParticle.transform.position = position;
            startBurstParticle.gameObject.SetActive(true);
        }

        public void ShowMovingParticle(Vector3 position, int index)
        {
            var particle = Instantiate(movingParticle, position, Quaternion.identity);
            particle.TargetPosition = TargetPosition;
            particle.Index = index;
            particle.gameObject.SetActive(true);
            SoundManagerData.Instance.PlayFx(starAudioData);
        }
    }
}
