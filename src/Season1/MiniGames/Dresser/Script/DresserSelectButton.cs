/*
 * Data holder for one colour button: its highlight object, the material index it selects and a
 * clothing slot value; it also loads the dresser data on start.
 */
using ZalvaFen.Scene;
using Spine.Unity;
using UnityEngine;

namespace Season1.MiniGames.Dresser.Script
{
    public class DresserSelectButton : MonoBehaviour
    {
        public GameObject selectOn;
        public int buttonIndex;
        public CharacterClothes slotName;
        private DresserContentData dresserContentData;
        private void Start()
        {
            dresserContentData = Resources.Load<DresserContentData>("Dresser/DresserContentData");
        }
    }
}
