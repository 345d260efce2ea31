    /*
     * Selects one of four classmate looks by setting exactly one matching Animator bool and then
     * playing that look's run state. State names are built from the enum name, an underscore and
     * the action, so HamkelasiDozd with Run plays HamkelasiDozd_Run. The bool parameters use their
     * own underscored names, such as Hamkelasi_Dozd. The bools follow characterStateState only
     * when Set_Character_State runs.
     */
    using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Character.Hamkelasi;
    using UnityEngine;
    
    public class Controller_Sprite : MonoBehaviour 
    {
        public enum CharacterStateEnum 
        {
            Hamkelasi,
            HamkelasiDozd,
            HamkelasiMorgh,
            HamkelasiMorghDozd,
        }
    
        /// <summary>
        /// The chosen look. Its enum name is also the prefix of every Animator state this component
        /// plays.
        /// </summary>
        public CharacterStateEnum characterStateState;
        public Animator Animator;
        /// <summary>
        /// Parameter hashes are computed once, so the switch does not rehash the names on every
        /// call.
        /// </summary>
        private static readonly int Hamkelasi = Animator.StringToHash("Hamkelasi");
        private static readonly int HamkelasiDozd = Animator.StringToHash("Hamkelasi_Dozd");
        private static readonly int HamkelasiMorgh = Animator.StringToHash("Hamkelasi_Morgh");
        private static readonly int HamkelasiMorghDozd = Animator.StringToHash("Hamkelasi_Morgh_Dozd");

        public static Controller_Hamkelasi Instance;
        
        public void Set_Character_State()
        {
            switch (characterStateState)
            {
                case CharacterStateEnum.Hamkelasi:
                    Animator.SetBool(Hamkelasi, true);
                    Animator.SetBool(HamkelasiDozd, false);
                    Animator.SetBool(HamkelasiMorgh, false);
                    Animator.SetBool(HamkelasiMorghDozd, false);
                    break;
                case CharacterStateEnum.HamkelasiDozd:
                    Animator.SetBool(Hamkelasi, false);
                    Animator.SetBool(HamkelasiDozd, true);
                    Animator.SetBool(HamkelasiMorgh, false);
                    Animator.SetBool(HamkelasiMorghDozd, false);
                    break;
                case CharacterStateEnum.HamkelasiMorgh:
                    Animator.SetBool(Hamkelasi, false);
                    Animator.SetBool(HamkelasiDozd, false);
                    Animator.SetBool(HamkelasiMorgh, true);
                    Animator.SetBool(HamkelasiMorghDozd, false);
                    break;
                case CharacterStateEnum.HamkelasiMorghDozd:
                    Animator.SetBool(Hamkelasi, false);
                    Animator.SetBool(HamkelasiDozd, false);
                    Animator.SetBool(HamkelasiMorgh, false);
                    Animator.SetBool(HamkelasiMorghDozd, true);
                    break;
                // Values outside the enum fall back to the plain Hamkelasi look, the same as the
                // first case.
                default:
                    Animator.SetBool(Hamkelasi, true);
                    Animator.SetBool(HamkelasiDozd, false);
                    Animator.SetBool(HamkelasiMorgh, false);
                    Animator.SetBool(HamkelasiMorghDozd, false);
                    break;
            }

            Play_Sprite_Animation("Run");
        }
        public void Play_Sprite_Animation(string _name)
        {
            // A null or empty name is ignored, so no state named after the look with only a
            // trailing underscore is requested.
            if (string.IsNullOrEmpty(_name))
            {
                return;
            }
    
            Animator.Play(characterStateState + "_" + _name);
    
        }
    }
