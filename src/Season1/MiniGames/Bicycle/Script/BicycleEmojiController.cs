/*
 * Ranks racers by progress every frame. Start copies the serialized array into the list. Update
 * sorts the list by Distance.x, ascending, and writes each racer's position in the list to its
 * RankingIndex.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Season1.MiniGames.Bicycle.Script
{
    public class BicycleEmojiController : MonoBehaviour
    {
        [SerializeField] private Transform startBarPos;
        [SerializeField] private Transform endBarPos;

        [SerializeField] private List<Racer> racerList = new List<Racer>();
        [SerializeField] private Racer[] racers;

        private void Start()
        {
            // Appends to whatever racerList already holds from the inspector. A racer listed twice
            // keeps the index of its last occurrence.
            for (var i = 0; i < racers.Length; i++)
            {
                racerList.Add(racers[i]);
            }
        }

        private void Update()
        {
            // Ascending order gives RankingIndex 0 to the racer with the smallest Distance.x.
            racerList.Sort((racer, biRacer) => racer.Distance.x.CompareTo(biRacer.Distance.x));
            ChangeEmoji();
        }
        
        private void ChangeEmoji()
        {
            for (var i = 0; i < racerList.Count; i++)
            {
                racerList[i].RankingIndex = i;
            }
        }
    }
}
