/*
 * Season-two counterpart of Missions: an asset of missions, each with a name, an S2InfoForMission
 * state block and Season2ItemsForMission entries, plus its own item and mission enums and a
 * refresh action.
 */
using System;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Events;

// ReSharper disable InconsistentNaming

namespace ZalvaFen.MissionAndItems
{
    public class Season2Missions : ScriptableObject
    {
        public S2Missions[] s2Mission;

        /// <summary>
        /// Inventory casts these to int into the same list used for season-one items, so Fuse and
        /// Missions.NameItem.DepotKey both become 1.
        /// </summary>
        public enum NameItem
        {
            None,
            Fuse,
            BridgeItem,
            DentalItems,
        }

        /// <summary>
        /// Public action carrying a season-two mission name; nothing in this class invokes or
        /// subscribes to it.
        /// </summary>
        public UnityAction<S2MissionName> refresh;

        /// <summary>
        /// Stored by number in serialized assets, so reordering members shifts what saved values
        /// mean.
        /// </summary>
        public enum S2MissionName
        {
            None,
            Recovery,
            TalkAfterRecovery,
            FindTorch,
            PushTable,
            TableIsMoved,
            FindFuse,
            RepairFusBox,
            TurnPowerOn,
            SleepInClinic,
            WakeupInClinic,
            TalkToSmithy,
            FindBridgeItems,
            RepairBridge,
            GoSaeedHome,
            GoToMasque,
            ArrangeBookShelf,
            GetInfoAboutDental,
            TalkToSalesman,
            GetDentalItems,
            RepairGirlsTooth,
            EndOfSeason2
        }

        [Serializable]
        public class S2Missions
        {
            public string missionName;

            [Space(16)] public S2InfoForMission infoForMission;

            [Space(16)] public Season2ItemsForMission[] items;
        }
    }
}
