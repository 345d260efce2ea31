/*
 * Every third frame it compares the player's squared distance to actionPosition against
 * minDistance and maxDistance and updates the selected target. Between the two radii the target
 * can be acted on, and in a dialog zone the contact person turns toward the player. Closer than
 * minDistance in a dialog zone, the player is first sent to positionToTalk. Beyond maxDistance the
 * target is switched off and the manager's click and zoom state is reset. Once the player reaches
 * the talk position, the check calls ActionManager.Act itself, so the dialogue starts without a
 * second click.
 */
using ZalvaFen.Character;
using ZalvaFen.GameCamera;
using UnityEngine;

namespace ZalvaFen.ActionZone
{
    public class ActionTrigger : MonoBehaviour
    {
        private ActionManager actionManager;

        [SerializeField]
        private float minDistance = 2f, maxDistance = 2f;

        [SerializeField]
        private Transform actionPosition;

        [SerializeField]
        private Transform positionToTalk;
        /// <summary>
        /// With 3, the check runs on frames 0, 3, 6 and so on, a third of all frames.
        /// </summary>
        int interval = 3;

        void Start()
        {
            actionManager = GetComponent<ActionManager>();
        }

        void Update()
        {
            if (Time.frameCount % interval == 0)
            {
                DistanceBehave();
            }
        }

        private void DistanceBehave()
        {
            // While the action box is hidden, nothing is updated, not even the reset for leaving
            // the range.
            if (!actionManager.actionBox.activeSelf) return;
            // Squared lengths are compared with squared radii, which avoids a square root: with
            // minDistance 2 the limit is 4. The band between the radii only exists when
            // maxDistance is set above minDistance.
            if ((actionPosition.position - Player.Instance.transform.position).sqrMagnitude > minDistance * minDistance)
            {
                // ChangePositionOnDialog is true while the player walks to the talk position, and
                // the band logic is skipped during that walk.
                if ((actionPosition.position - Player.Instance.transform.position).sqrMagnitude < maxDistance * maxDistance && !Player.Instance.ChangePositionOnDialog)
                {
                    actionManager.selectedTarget.CanAct = true;
                    actionManager.selectedTarget.InteractIcon();
                    if (actionManager.typeOfZone == ActionManager.ZoneType.DialogBox && actionManager.ActionBoxIsEnabled)
                    {
                        actionManager.selectedTarget.NeedToChangePositionForTalk = false;
                        actionManager.contactPerson.HaveTalk = true;
                        actionManager.contactPerson.characterEyeController.target = Player.Instance.CharacterEyeController.eyePosition;
                    }
                }
            }

            // Too close to talk: direct action is blocked and the talk position is handed to the
            // player's targeting.
            if ((actionPosition.position - Player.Instance.transform.position).sqrMagnitude < minDistance * minDistance && actionManager.typeOfZone == ActionManager.ZoneType.DialogBox)
            {
                actionManager.selectedTarget.CanAct = false;
                actionManager.selectedTarget.NeedToChangePositionForTalk = true;
                Player.Instance.targeting.PositionToTalk = positionToTalk.position;
                actionManager.selectedTarget.InteractIcon();
            }

            if ((actionPosition.position - Player.Instance.transform.position).sqrMagnitude > maxDistance * maxDistance)
            {
                actionManager.selectedTarget.CanAct = false;
                actionManager.selectedTarget.NeedToChangePositionForTalk = false;
                if (actionManager.typeOfZone == ActionManager.ZoneType.DialogBox)
                    actionManager.contactPerson.HaveTalk = false;

                // The camera zoom flags are cleared only if this zone had been clicked.
                if (actionManager.IsClicked)
                {
                    actionManager.CameraController.ZoomCameraWhenTouch = false;
                    actionManager.CameraController.ZoomIsDone = false;
                }

                actionManager.IsClicked = false;
            }

            if (actionManager.selectedTarget.NeedToChangePositionForTalk)
            {
                // The player counts as arrived within 0.1 units on the x axis, and only while
                // still flagged as walking there.
                if (System.Math.Abs(Player.Instance.transform.position.x - positionToTalk.position.x) < 0.1f && Player.Instance.ChangePositionOnDialog)
                {
                    Player.Instance.ChangePositionOnDialog = false;
                    actionManager.contactPerson.HaveTalk = true;
                    // Act still returns early if the pointer is over UI at this moment.
                    actionManager.Act(actionManager.selectedTarget);
                }
            }
        }
    }
}
