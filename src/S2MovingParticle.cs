/*
 * Moves a particle object toward TargetPosition. Once it is within 0.1 units, it recolors the
 * hidden-object UI entry at Index, spawns a single burst and deactivates itself. Each frame it
 * closes a fraction of the remaining gap equal to the frame time times 4, so it slows as it
 * approaches.
 */
using ZalvaFen;
using Season1.MiniGames.Depot_HiddenObject.Script;
using UnityEngine;

public class S2MovingParticle : MonoBehaviour {
    public Vector3 TargetPosition { get; set; }
    public ParticleSystem targetBurstPrefab;
    private bool targetParticleIsCreated;
    public int Index { get; set; }

    private void Update()
    {
        transform.position = Vector3.SlerpUnclamped(transform.position,TargetPosition,Time.deltaTime * 4f);
        // The distance check uses Vector2, so any z difference is ignored.
        if (Vector2.Distance(transform.position,TargetPosition) < 0.1f)
        {
            MonoBehaviourSingleton<Season2HiddenObjectItemHandler>.Instance.ChangeColorOfUiPrefab(Index);
            CreateTargetParticle();
        } 
    }

    private void CreateTargetParticle()
    {
        if (!targetParticleIsCreated)
        {
            var burst = Instantiate(targetBurstPrefab, TargetPosition, Quaternion.identity);
            burst.gameObject.SetActive(true);
            targetParticleIsCreated = true;
            gameObject.SetActive(false);
        }
    }
}
