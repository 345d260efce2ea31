/*
 * After PlayCompleteParticle is called, moves the particle system toward endPos at speed units per
 * second each frame. MoveTowards stops exactly on arrival without overshooting.
 */
using UnityEngine;

public class CompleteParticle : MonoBehaviour 
{
    [SerializeField] private Transform endPos;
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private float speed;
    private bool complete;

    private void Update()
    {
        if (complete)
        {
            particle.transform.position = Vector3.MoveTowards(particle.transform.position,endPos.position,Time.deltaTime * speed);
        }
    }

    public void PlayCompleteParticle()
    {
        complete = true;
    }
}
