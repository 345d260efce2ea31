/*
 * Every third frame, checks the player's distance to actionPosition and updates the selected
 * target's CanAct flag, its interaction icon and the dialog state. Distances are compared squared
 * and fall into three bands. Closer than minDistance means a DialogBox zone sends the player to
 * positionToTalk. Between minDistance and maxDistance the target can act. Beyond maxDistance
 * acting is blocked and the click and zoom state is reset. With autoAct, entering maxDistance
 * fires the target once and hides the action box.
 */
using ZalvaFen.Character;
using ZalvaFen.MissionAndItems;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class Season2ActionTrigger : MonoBehaviour
    {
        [HideInInspector] public Season2ActionManager actionManager;
        [SerializeField] private bool autoAct;
        public Transform actionPosition;
        public Transform positionToTalk;
        public float minDistance = 2.0f;
        public float maxDistance = 2.0f;
        /// <summary>
        /// The check runs only on frames where frameCount is divisible by this value, for example
        /// frames 3, 6 and 9.
        /// </summary>
        int interval = 3;

        private void Start()
        {
            actionManager = GetComponent<Season2ActionManager>();
        }

        private void Update()
        {
            if (Time.frameCount % interval == 0)
            {
                DistanceBehave();
            }
        }

        private void DistanceBehave()
        {
            if (autoAct)
            {
                // This return leaves the whole method, so an inactive action box also skips the
                // NeedCharacter checks below.
                if (!actionManager.actionBox.activeSelf) { return; }
                // Squared lengths avoid a square root. With maxDistance 2, the player must be
                // under 4 squared units away.
                if ((actionPosition.position - Season2Player.Instance.transform.position).sqrMagnitude <
                    maxDistance * maxDistance)
                {
                    actionManager.selectedTarget.CanAct = true;
                    actionManager.selectedTarget.ActNow();
                    // Hiding the box makes later checks return early, so autoAct fires only once
                    // while the box stays hidden.
                    actionManager.actionBox.SetActive(false);
                }
            }

            if (actionManager.typeOfAct == Season2ActionManager.ActType.NeedCharacter)
            {
                if (!actionManager.actionBox.activeSelf) { return; }
                // Middle band, strictly between the two radii. With the default minDistance and
                // maxDistance both 2, this band is empty.
                if ((actionPosition.position - Season2Player.Instance.transform.position).sqrMagnitude >
                    minDistance * minDistance)
                {
                    if ((actionPosition.position - Season2Player.Instance.transform.position).sqrMagnitude <
                        maxDistance * maxDistance)
                    {
                        // While the player is walking to a talk position, the target is not
                        // re-armed.
                        if (!Season2Player.Instance.ChangePositionToAct)
                        {
                            actionManager.selectedTarget.CanAct = true;
                            actionManager.selectedTarget.InteractIcon();

                            if (actionManager.typeOfZone == Season2ActionManager.ZoneType.DialogBox &&
                                actionManager.ActionBoxIsEnabled == true)
                            {
                                actionManager.selectedTarget.NeedToChangePositionForAct = false;
                                actionManager.contactPerson.HaveTalk = true;
                                actionManager.contactPerson.characterEyeController.target = Season2Player.Instance.CharacterEyeController.eyePosition;
                            }
                        }
                    }
                }

                // Too close in a dialog zone: acting is blocked and the player's destination is
                // set to positionToTalk. ActNow then starts the walk on the next click.
                if ((actionPosition.position - Season2Player.Instance.transform.position).sqrMagnitude <
                    minDistance * minDistance && actionManager.typeOfZone == Season2ActionManager.ZoneType.DialogBox)
                {
                    actionManager.selectedTarget.CanAct = false;
                    actionManager.selectedTarget.NeedToChangePositionForAct = true;
                    Season2Player.Instance.targeting.PositionToAct = positionToTalk.position;
                    actionManager.selectedTarget.InteractIcon();
                }

                // Out of range: if a click had zoomed the camera, the zoom flags are cleared so
                // the next approach can zoom again.
                if ((actionPosition.position - Season2Player.Instance.transform.position).sqrMagnitude >
                    maxDistance * maxDistance)
                {
                    actionManager.selectedTarget.CanAct = false;
                    if (actionManager.typeOfZone == Season2ActionManager.ZoneType.DialogBox)
                    {
                        actionManager.selectedTarget.NeedToChangePositionForAct = false;
                        actionManager.contactPerson.HaveTalk = false;
                    }

                    if (actionManager.IsClicked)
                    {
                        actionManager.CameraController.ZoomCameraWhenTouch = false;
                        actionManager.CameraController.ZoomIsDone = false;
                    }

                    actionManager.IsClicked = false;
                }

                // Arrival checks. DialogBox compares x with positionToTalk within 0.1 and also
                // needs the walk started by ActNow. OtherEvent compares x with the player's
                // PositionToAct within 0.05.
                if (actionManager.selectedTarget.NeedToChangePositionForAct)
                {
                    if (actionManager.typeOfZone == Season2ActionManager.ZoneType.DialogBox &&
                        System.Math.Abs(Season2Player.Instance.transform.position.x - positionToTalk.position.x) < 0.1f
                        && Season2Player.Instance.ChangePositionToAct)
                    {
                        Season2Player.Instance.ChangePositionToAct = false;
                        actionManager.contactPerson.HaveTalk = true;
                        actionManager.Act(actionManager.selectedTarget);
                    }

                    if (actionManager.typeOfZone == Season2ActionManager.ZoneType.OtherEvent &&
                        System.Math.Abs(Season2Player.Instance.transform.position.x -
                                        Season2Player.Instance.targeting.PositionToAct.x) < 0.05f)
                    {
                        actionManager.Act(actionManager.selectedTarget);
                        Season2Player.Instance.ChangePositionToAct = false;
                        actionManager.selectedTarget.NeedToChangePositionForAct = false;

                        return;
                    }
                }
            }
            else
            {
                // Direct zones are always actable and keep replaying the icon animation.
                actionManager.selectedTarget.CanAct = true;
                actionManager.selectedTarget.InteractIcon();
            }
        }
    }
}
