/*
 * Editor-creatable asset pairing a mission name, kept private to the inspector, with a public
 * sprite.
 */
using static ZalvaFen.MissionAndItems.Missions;
using UnityEngine;

namespace ZalvaFen.MissionAndItems
{
    [CreateAssetMenu(fileName = "CharacterTools", menuName = "Data/Manager/CharacterTools")]
    public class CharacterTools : ScriptableObject
    {
        [SerializeField] private MissionName missionName;
        public Sprite sprite;
    }
}
