/*
 * Shows or hides a canvas for a game status, but only once a chosen mission is done or the bag is
 * activated in saved prefs. statusGame holds the allowed statuses as bit flags.
 */
using System;
using System.Collections.Generic;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.Hud.Interfaces
{
    public class InGameUiAction : MonoBehaviour, IEnableItem
    {
        [EnumFlags] [SerializeField] private GameStatus statusGame;
        [SerializeField] private GameObject canvas;

        public MissionAndItems.Missions.MissionName missionNameToTake;

        private MissionAndItems.Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";


        public void SetItemActive(GameStatus status)
        {
            missionsSource = Resources.Load<MissionAndItems.Missions>(MissionPath);
            if (missionsSource.mission[(int) missionNameToTake].infoForMission.missionIsDone ||
                PlayerPrefsManager.GetBagActivation())
            {
                // The status is matched by its numeric value against bit positions. For example,
                // with statusGame set to 5 (bits 0 and 2), statuses with values 0 and 2 show the
                // canvas.
                var selectedElements = ReturnSelectedElements();
                if (selectedElements.Contains((int) status))
                    Enable();
                else
                    Disable();
            }
            else
            {
                Disable();
            }
        }

        public void Enable()
        {
            canvas.gameObject.SetActive(true);
        }

        public void Disable()
        {
            canvas.gameObject.SetActive(false);
        }

        private List<int> ReturnSelectedElements()
        {
            var list = new List<int>();
            // Only as many bits are checked as GameStatus has values, starting from bit 0.
            for (var i = 0; i < Enum.GetValues(typeof(GameStatus)).Length; i++)
            {
                var layer = 1 << i;
                if (((int) statusGame & layer) != 0)
                    list.Add(i);
            }

            return list;
        }
    }
}
