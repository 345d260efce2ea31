/*
 * Marks a Season 2 mission done once and hands its items to the inventory. Missions already done
 * are skipped. For each item that is not None, the item index is saved, its name is appended to
 * the static ItemName, the inventory is asked to add Season 2 items, and itemIsTaken is set.
 * missionsSource is loaded in Start, so both methods need Start to have run.
 */
using ZalvaFen.MissionAndItems;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZalvaFen.Managers {
	public class Season2EventManager : MonoBehaviourSingleton<Season2EventManager> {
		const string MissionPath = "Mission/S2MissionItems";

		bool isMissionDone;
		
		static Season2Missions missionsSource;

		static Season2Missions.S2MissionName S2MissionName { get; set; }

		string currentEvent;

		public static List<Season2Missions.NameItem> ItemName = new List<Season2Missions.NameItem>();

		void Start () {
			missionsSource = Resources.Load<Season2Missions> (MissionPath);
		}

		public static Sprite GetSprite(int index) {
			// Flattens every mission's items and returns the icon of the first item named
			// ItemName[index]. First throws if no item matches.
			return missionsSource.s2Mission.SelectMany(mission => mission.items).First(item => item.itemsName == ItemName[index]).itemsIcon;
		}

		public void SetMissionStatus (bool itemIsTaken, int missionIndexToDone, int itemIndex = 0) {
			if (!missionsSource.s2Mission[missionIndexToDone].infoForMission.missionIsDone) {
				missionsSource.s2Mission[missionIndexToDone].infoForMission.missionIsDone = true;
				for (int i = 0; i < missionsSource.s2Mission[missionIndexToDone].items.Length; i++) {
					if (missionsSource.s2Mission[missionIndexToDone].items[i].itemsName !=
					    Season2Missions.NameItem.None) {
						// Each item writes the same key, so the key ends up holding the last item
						// that is not None.
						PlayerPrefsManager.SetItem((int)missionsSource.s2Mission [missionIndexToDone].items [i].itemsName);
						
						S2MissionName = missionsSource.s2Mission[missionIndexToDone].infoForMission.s2MissionName;
						ItemName.Add(missionsSource.s2Mission[missionIndexToDone].items[i].itemsName);
						GameManager.Instance.inventory.AddSeason2Items();

						missionsSource.s2Mission[missionIndexToDone].items[i].itemIsTaken = itemIsTaken;
					}
				}
			}
		}
	}
}
