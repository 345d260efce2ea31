using UnityEngine;

namespace ZalvaFen.Character
{
    /// <summary>
    /// A person the player can talk to. While HaveTalk is set its eyes look at the player; once it is
    /// cleared the eyes of both return to default.
    /// </summary>
    public class Season2ContactPersonInteraction : MonoBehaviour
    {
        public Transform character;
        public Season2CharacterEyeController characterEyeController;
        public bool linkToAnotherCharacter;
        public Season2ContactPersonInteraction nextCharacter;
        public bool moveAfterTalk;

        public bool HaveTalk { get; set; }
        public bool MoveCharacter { get; set; }
        private bool hadTalk;

        private void Update()
        {
            if (HaveTalk)
                characterEyeController.HaveTalk = true;
            else if (hadTalk)
                Season2CharacterEyeController.ReturnEyesToDefault(this);
            hadTalk = HaveTalk;
        }
    }
}
