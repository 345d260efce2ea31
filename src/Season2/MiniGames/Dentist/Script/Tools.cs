/*
 * Holds the id that Toolbars compares with the selected tool index.
 */
using UnityEngine;

namespace Season2.MiniGames.Dentist.Script
{
    public class Tools : MonoBehaviour
    {
        public int toolIndex;
    }
}
