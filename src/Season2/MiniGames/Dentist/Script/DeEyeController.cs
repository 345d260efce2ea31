/*
 * Each call shows or hides one closed-eye object picked at random, so repeated calls may affect
 * different entries.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class DeEyeController : MonoBehaviour
    {
        public GameObject[] closedEye;

        public void BrushSelected(bool state)
        {
            int randomNumber = Random.Range(0, closedEye.Length);
            closedEye[randomNumber].SetActive(state);
        }
    }
}
