/*
 * Holds the per-zone settings shared by the click-action components on the same GameObject and
 * passes clicks on to them. Awake loads the Missions asset from Resources and Start finds the
 * scene's CameraController, so both are null until those callbacks have run. ActionTrigger,
 * DialogBox, Entrance and Equipment then read and write this object's fields as the player
 * approaches and clicks. Act hands the clicked target to every IOnClickAction on the object.
 */
using ZalvaFen.Character;
using ZalvaFen.GameCamera;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZalvaFen.ActionZone
{
    public class ActionManager : MonoBehaviour
    {
        public CameraController CameraController { get; private set; }
        public ZoneType typeOfZone;
        public ActType typeOfAct;
        public SelectedTarget selectedTarget;
        public GameObject actionBox;
        public bool hasOptionPopupMenu;
        public ScenesList nextScene;

        private const string MissionPath = "Mission/MissionItems";
        public bool needMissionDoneToUnlock;
        public Missions.MissionName missionNameToUnlock;
        public bool whenClickedCurrentMissionDone;
        public Missions.MissionName missionNameToDone;
        public bool refreshOnMissionDone;
        public Missions MyMissions { get; private set; }
        public bool ActionBoxIsEnabled { get; set; }
        public bool IsClicked { get; set; }
        public float targetZoom;
        public bool hasPlayableDirector;
        private bool isAnimationStop;
        public bool isLeftDirection;
        public Transform loadPoint;
        public ContactPersonInteraction contactPerson;
        public bool zoomWhenClicked;
        public Equipment equipment;

        public enum ActType
        {
            Direct,
            NeedCharacter
        }

        public enum ZoneType
        {
            Entrance,
            DialogBox,
            Equipment,
            SwitchButton
        }

        void Awake()
        {
            // ChangeStatus loads the same Resources path, so mission flags written through
            // MyMissions are read there as well.
            MyMissions = Resources.Load<Missions>(MissionPath);
        }

        void Start()
        {
            CameraController = FindObjectOfType<CameraController>();
        }

        /// <summary>
        /// Called by DialogController when a dialogue timeline stops: both characters stop talking,
        /// the contact person may move again and the box is marked disabled. The dialogue zoom is
        /// cleared even when there is no contact person.
        /// </summary>
        public void ContactPersonBehave()
        {
            if (contactPerson != null)
            {
                contactPerson.HaveTalk = false;
                Player.Instance.CharacterEyeController.HaveTalk = false;
                contactPerson.MoveCharacter = true;
                ActionBoxIsEnabled = false;
            }

            CameraController.ZoomOnDialogue = false;
        }

        public void Act(SelectedTarget target)
        {
            // A click that lands on a UI element is ignored, so a tap on the HUD does not also
            // fire the zone.
            if (EventSystem.current.IsPointerOverGameObject())
                return;
            selectedTarget = target;
            // Each component gets this manager and reads the zone settings from it; they are
            // visited from last to first.
            IOnClickAction[ ] onClickActions = GetComponents<IOnClickAction>();
            for (int i = onClickActions.Length - 1; i >= 0; i--)
                onClickActions[i].SetActionBehaviour(this);
        }
    }
}
