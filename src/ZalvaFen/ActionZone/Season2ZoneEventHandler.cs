/*
 * Click action that runs a list of Season2EventZone entries. It can first mark the current mission
 * done. Then, for each entry, it fires the immediate event and starts two coroutines on this
 * handler: a delayed event and a delayed mission assignment that can also open the tablet. Every
 * entry starts its timers on the same click, so each delay counts from the click, not from the
 * previous entry. The coroutines belong to this MonoBehaviour, so disabling it stops any that are
 * still pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using UnityEngine;
using UnityEngine.Events;

namespace ZalvaFen.ActionZone
{
    public class Season2ZoneEventHandler : MonoBehaviour, Season2IOnClickAction
    {
        [SerializeField] private Season2EventZone[] eventZone;

        public void SetActionBehaviour(Season2ActionManager actionManager)
        {
            if (actionManager.whenClickedCurrentMissionDone)
            {
                DoneCurrentMission(actionManager);
            }
            for(int i = 0;i < eventZone.Length; i++)
            {
                eventZone[i].InvokeDirectEvent();
                StartCoroutine(eventZone[i].InvokeOnTime());
                StartCoroutine(eventZone[i].AddMissionOnTable());
            }
        }

        private static void DoneCurrentMission(Season2ActionManager actionManager)
        {
            if (actionManager.whenClickedCurrentMissionDone)
            {
                Season2DoneMission.DoneCurrentMission(actionManager);
            }
        }
    }

    /// <summary>
    /// Plain serializable data edited in the inspector; its coroutines need a MonoBehaviour to run
    /// them.
    /// </summary>
    [Serializable]
    public class Season2EventZone
    {
        public UnityEvent directEvent;
        [Space] public float time;
        public UnityEvent eventOnTime;
        [Space]public bool addMissionOnTable;
        public bool showMissionOnTablet;
        public Season2Missions.S2MissionName s2MissionToAssign;
        public float timerForMissionAssign;

        public void InvokeDirectEvent()
        {
            directEvent.Invoke();
        }

        public IEnumerator InvokeOnTime()
        {
            yield return Yielding.Get(time);
            eventOnTime.Invoke();
            
        }

        public IEnumerator AddMissionOnTable()
        {
            // The wait happens even when neither flag is set.
            yield return Yielding.Get(timerForMissionAssign);
            if (addMissionOnTable) { GameManager.Instance.missionInformationOnTablet.addSeason2SelectedMission.Invoke((int)s2MissionToAssign); }
            if (showMissionOnTablet)
            {
                // Opens the tablet, waits half a second, then opens the mission menu, the same
                // order as Season2DialogController uses.
                GameManager.Instance.gameHud.tabletInteraction.OnClickInteraction();
                yield return Yielding.Get(0.5f);
                GameManager.Instance.gameHud.tabletMenu.OpenMissionMenu();
            }
        }
    }
}
