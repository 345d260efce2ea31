/*
 * Shows or hides one assigned object depending on Season 2 mission completion. The mission asset
 * is loaded in Awake, and Start subscribes to its refresh event and applies the state once.
 * isActive runs parallel to s2ListOfMission. For each listed mission that is done, the object
 * takes the matching isActive value, so later entries win.
 */
using ZalvaFen.MissionAndItems;
using UnityEngine;
using ZalvaFen.Scene;

namespace ZalvaFen.Managers {
	public class Season2DayNightController : MonoBehaviour {
		public Season season;
		
		Season2Missions missionsSource;

		[SerializeField] string missionPath = "Mission/S2MissionItems";
		/// <summary>
		/// This field hides the inherited gameObject, so SetActive acts on the assigned object.
		/// </summary>
		[SerializeField] GameObject gameObject;
		public Season2Missions.S2MissionName[] s2ListOfMission;
		// if user in night or day in some object ,or activeTime object will be deactivated
		[SerializeField] bool[] isActive;

		/// <summary>
		/// A refresh raised while the loop is running is ignored.
		/// </summary>
		bool actionCalled;
		
		void Awake () {
			missionsSource = Resources.Load<Season2Missions>(missionPath);
		}

		void Start () {
			missionsSource.refresh += SetActivationOnClick;
			SetActivationOnStart ();
		}

		void OnDestroy () {
			missionsSource.refresh -= SetActivationOnClick;
		}

		void SetActivationOnStart () {
			for (int i = 0; i < s2ListOfMission.Length; i++) {
				if (missionsSource.s2Mission[(int) s2ListOfMission[i]].infoForMission.missionIsDone) {
					gameObject.SetActive(isActive[i]);
				}
			}
		}

		void SetActivationOnClick (Season2Missions.S2MissionName missionName) {
			if (!actionCalled) {
				actionCalled = true;
				for (int i = 0; i < s2ListOfMission.Length; i++) {
					if (s2ListOfMission[i] == missionName &&
					    missionsSource.s2Mission[(int)s2ListOfMission[i]].infoForMission.missionIsDone) {
						gameObject.SetActive(isActive[i]);
					}
				}
				actionCalled = false;
			}
		}
	}
}
