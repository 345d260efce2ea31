/*
 * Asset listing season-one missions, each with a display name, an InfoForMission state block and
 * the ItemsForMission it needs. NameItem and MissionName are the enums those blocks key on.
 */
using System;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Events;


namespace ZalvaFen.MissionAndItems
{
    public class Missions : ScriptableObject
    {
        public MyMissions[] mission;


        /// <summary>
        /// Unity serializes enum fields as numbers, and Inventory stores these values as ints, so
        /// reordering or inserting members changes which item stored values refer to.
        /// </summary>
        public enum NameItem
        {
            None,
            DepotKey,
            ConsentLetter,
            Torch,
            SleepBag,
            Rope,
            Hellmet
        }

        /// <summary>
        /// Public action carrying a mission name; nothing in this class invokes or subscribes to
        /// it.
        /// </summary>
        public UnityAction<MissionName> refresh;

        public enum MissionName
        {
            None,
            GoWithFriends,
            GoToSchool,
            WinBicycleMatch,
            GoToFamily,
            FindBag,
            GetDepotKey,
            CollectTravelItems,
            GoToBed,
            OrganizeBag,
            GetConsentLetter,
            DontOrganizeBag,
            WakeUp,
            ChangeClothes,
            PlayGameName,
            PlaySamePic,
            PlayRunner,
            PlayPlumper,
            GoToStadium,
            Intro,
            SaveBird,
            EndOfSeason1
        }

        [Serializable]
        public class MyMissions
        {
            public string missionName;

            [Space] public InfoForMission infoForMission;

            [Space] public ItemsForMission[] items;
        }
    }
}
