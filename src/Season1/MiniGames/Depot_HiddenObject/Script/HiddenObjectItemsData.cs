/*
 * Asset that maps each item index to the UI prefab shown for it in the item bar; FindPrefabs reads
 * it.
 */
using UnityEngine;

namespace Season1.MiniGames.Depot_HiddenObject.Script
{
    [CreateAssetMenu(fileName = "HiddenObjectItems", menuName = "Data/MiniGame/HiddenObjectData")]
    public class HiddenObjectItemsData : ScriptableObject
    {
        public ItemInfo[] itemInfo;
    }
}
