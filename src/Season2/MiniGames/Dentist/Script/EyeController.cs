/*
 * Shows or hides one randomly chosen closed-eye object; integer Random.Range excludes Length, so
 * every index is valid.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class EyeController : MonoBehaviour
    {
        public GameObject[] closedEye;

        public void BrushSelected(bool state)
        {
            var eyeIndex = Random.Range(0, closedEye.Length);
            closedEye[eyeIndex].SetActive(state);
        }
    }
}
