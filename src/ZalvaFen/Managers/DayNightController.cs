/*
 * Turns one object on or off depending on which listed missions are done. For each entry in
 * listOfMission whose mission is finished, the object takes the matching isActive value, so the
 * last finished entry in the list decides the final state. isActive needs at least as many entries
 * as listOfMission, and Awake must load the mission asset before Start reads it.
 */
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class DayNightController : MonoBehaviour
    {
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";
        [SerializeField] private GameObject @object;
        public const int NumItemSlots = 4;
        public Missions.MissionName[] listOfMission;
        [SerializeField] private bool[] isActive;

        private void Awake()
        {
            missionsSource = Resources.Load<Missions>(MissionPath);
        }

        private void Start()
        {
            for (int i = 0; i < listOfMission.Length; i++)
            {
                if (missionsSource.mission[(int) listOfMission[i]].infoForMission.missionIsDone)
                {
                    @object.SetActive(isActive[i]);
                }
            }
        }
    }
}
