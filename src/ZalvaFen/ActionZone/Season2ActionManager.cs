/*
 * Holds the per-zone settings (zone kind, mission unlock and completion, camera zoom, contact
 * person) that the click-action components on the same GameObject read, and routes clicks to them.
 * Awake loads the mission data from Resources and Start finds the camera controller, so both are
 * unset until those have run. Act passes itself to every Season2IOnClickAction component on the
 * object. ContactPersonBehave is called by Season2DialogController when a dialog timeline stops,
 * which ends the talk and lets the contact person move again.
 */
using ZalvaFen.Character;
using ZalvaFen.GameCamera;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ZalvaFen.ActionZone
{
    public class Season2ActionManager : MonoBehaviour
    {
        public Season season;
        /// <summary>
        /// Path inside a Resources folder; Awake loads the Season2Missions asset from here into
        /// MyMissions.
        /// </summary>
        [SerializeField] private string MissionPath = "Mission/S2MissionItems";
        public ZoneType typeOfZone;
        public ActType typeOfAct;
        public Season2SelectedTarget selectedTarget;
        public GameObject actionBox;
        public bool hasOptionPopupMenu;
        public ScenesList nextScene;
        public bool needMissionDoneToUnlock;
        public Season2Missions.S2MissionName s2MissionNameToUnlock;
        public bool whenClickedCurrentMissionDone;
        public Season2Missions.S2MissionName s2MissionNameToDone;
        public bool refreshOnMissionDone;
        public float targetZoom;
        public bool hasPlayableDirector;
        private bool isAnimationStop;
        public bool isLeftDirection;
        public Transform loadPoint;
        public Season2ContactPersonInteraction contactPerson;
        public bool zoomWhenClicked;
        public bool changeCameraTypeAfterZoomBack;
        public Season2CameraController.CameraType cameraTypeOnZoomBack;
        public Equipment equipment;
        public UnityEvent eventToAct;
        public bool zoomBackAfterZoomDone = true;
        
        public Season2CameraController CameraController { get; private set; }
        public Season2Missions MyMissions { get; private set; }

        /// <summary>
        /// Read by Season2ActionTrigger: in a DialogBox zone within range, true makes the contact
        /// person start talking. ContactPersonBehave clears it.
        /// </summary>
        public bool ActionBoxIsEnabled { get; set; }
        /// <summary>
        /// Set by Season2DialogBox so the camera zooms only once per approach; Season2ActionTrigger
        /// clears it when the player moves beyond maxDistance.
        /// </summary>
        public bool IsClicked { get; set; }

        private void Awake()
        {
            MyMissions = Resources.Load<Season2Missions>(MissionPath);
        }

        private void Start()
        {
            CameraController = FindObjectOfType<Season2CameraController>();
        }


        /// <summary>
        /// Runs when a dialog ends. Camera steps run even without a contact person, but they need
        /// CameraController, which Start sets.
        /// </summary>
        public void ContactPersonBehave()
        {
            if (contactPerson != null)
            {
                contactPerson.HaveTalk = false;
                Season2Player.Instance.CharacterEyeController.HaveTalk = false;
                contactPerson.MoveCharacter = true;
                ActionBoxIsEnabled = false;

            }

            if (zoomBackAfterZoomDone) CameraController.ZoomOnDialogue = false;

            if (changeCameraTypeAfterZoomBack) CameraController.ZoomBackAction.Invoke(cameraTypeOnZoomBack);
        }


        /// <summary>
        /// Assumes contactPerson is assigned. It also moves one linked next character, but does not
        /// follow that character's own link.
        /// </summary>
        public void MoveCharacterAfterDialog()
        {
            contactPerson.moveAfterTalk = true;
            contactPerson.MoveCharacter = true;

            if (contactPerson.linkToAnotherCharacter)
            {
                contactPerson.nextCharacter.moveAfterTalk = true;
                contactPerson.nextCharacter.MoveCharacter = true;
            }

        }

        /// <summary>
        /// Clicks over a UI element are dropped, so a tap on the HUD does not also trigger the
        /// world object behind it.
        /// </summary>
        public void Act(Season2SelectedTarget target)
        {
            if (EventSystem.current.IsPointerOverGameObject()) { return; }

            selectedTarget = target;
            Season2IOnClickAction[] behaviours = GetComponents<Season2IOnClickAction>();

            // Every click action on this object runs, from the last component to the first.
            for (int count = behaviours.Length - 1; count >= 0; --count)
            { 
                behaviours[count].SetActionBehaviour(this);
            }            
        }

        /// <summary>
        /// Season2ActionTrigger gives DialogBox and OtherEvent extra repositioning logic.
        /// </summary>
        public enum ZoneType
        {
            Entrance,
            DialogBox,
            Equipment,
            OtherEvent
        }

        /// <summary>
        /// NeedCharacter turns on the distance checks in Season2ActionTrigger. Any other value
        /// makes the target actable on every check.
        /// </summary>
        public enum ActType
        {
            Direct,
            NeedCharacter
        }
    }
}
