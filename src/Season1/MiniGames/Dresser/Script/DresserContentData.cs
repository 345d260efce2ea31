/*
 * Shared asset loaded from Resources that holds the material to replace, the replacement materials
 * to choose from, and each shelf's selected index.
 */
using UnityEngine;

namespace Season1.MiniGames.Dresser.Script
{
    [CreateAssetMenu(fileName = "DresserContentData", menuName = "Data/Dresser/DresserContent")]
    public class DresserContentData : ScriptableObject
    {
        public Material currentMaterial;
        public Material[] materials;
        public int[] currentShelfIndex;
    }
}
