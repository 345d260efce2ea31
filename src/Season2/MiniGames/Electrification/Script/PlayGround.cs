/*
 * Only stores a list of level objects and a current level index.
 */
using UnityEngine;

namespace Season2.MiniGames.Electrification.Script
{
    public class PlayGround : MonoBehaviour
    {
        public GameObject[] levels;
        public int currentLevel;
    }
}
