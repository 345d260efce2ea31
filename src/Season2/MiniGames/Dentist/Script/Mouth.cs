/*
 * Empty marker component; ParticleEffect recognizes the mouth collider by its presence.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class Mouth : MonoBehaviour
    {
    }
}
