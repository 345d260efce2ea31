/*
 * Empty marker component; DeEffect looks for it on trigger contact.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeMouth : MonoBehaviour
    {
    }
}
