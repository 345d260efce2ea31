/*
 * Shows a tutorial once, after a delay, when a given mission is done. Start finds the scene's
 * TutorialManager, loads the mission list, waits delayTime, and then checks the mission and the
 * saved tutorial flag.
 */
using System.Collections;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Managers;
using UnityEngine;

namespace ZalvaFen.Tutorials
{
    public class SetActiveTutorial : MonoBehaviour
    {
        private Missions missions;
        [SerializeField]private Missions.MissionName missionName;
        [SerializeField]private TutorialItems.CategoryData nameOfTutorial;
        private const string MissionsPath = "Mission/MissionItems";
        [SerializeField]private float delayTime;

        private TutorialManager tutorialManager;
        

        private IEnumerator Start()
        {
            tutorialManager = FindObjectOfType<TutorialManager>();
            missions = Resources.Load<Missions>(MissionsPath);
            yield return Yielding.Get(delayTime);
            SetTutorial();
        }

        private void SetTutorial()
        {
            // The mission must be done and the tutorial not yet marked done in PlayerPrefs.
            if (missions.mission[(int) missionName].infoForMission.missionIsDone && !PlayerPrefsManager.GetTutorialDone(TutorialItems.Instance.items[nameOfTutorial.index]))
            {
                // Marking it done before activating means it shows only once, even across
                // sessions.
                PlayerPrefsManager.SetTutorialDone(TutorialItems.Instance.items[nameOfTutorial.index],true);
                tutorialManager.ActiveTutorial(TutorialItems.Instance.items[nameOfTutorial.index]);
            }
        }

        /// <summary>
        /// Resets the saved flag from the Inspector context menu so the tutorial can show again.
        /// </summary>
        [ContextMenu("Clear Tutorial Cash")]
        public void ClearTutorialCache()
        {
            PlayerPrefsManager.SetTutorialDone(TutorialItems.Instance.items[nameOfTutorial.index],false);
        }
    }
}
