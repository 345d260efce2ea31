using UnityEngine;

namespace ZalvaFen.Character
{
    /// <summary>
    /// A person the player can talk to. While HaveTalk is set its eyes look at the player; once it is
    /// cleared the eyes of both return to default.
    /// </summary>
    public class ContactPersonInteraction : MonoBehaviour
    {
        public Transform character;
        public CharacterEyeController characterEyeController;
        public bool linkToAnotherCharacter;
        public ContactPersonInteraction nextCharacter;

        public bool HaveTalk { get; set; }
        public bool MoveCharacter { get; set; }
        private bool hadTalk;

        void Update()
        {
            if (HaveTalk)
                characterEyeController.HaveTalk = true;
            else if (hadTalk)
                CharacterEyeController.ReturnEyesToDefault(this);
            hadTalk = HaveTalk;
        }
    }
}
