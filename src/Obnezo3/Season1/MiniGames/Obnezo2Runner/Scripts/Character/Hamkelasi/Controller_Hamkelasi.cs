/*
 * Runner character that jumps and slides on request, allowing either only while it is grounded and
 * its serialized State string equals "Run". Any 2D collision marks it grounded and, if State is
 * anything other than "Run", asks Controller_Sprite to play the Run animation. Jump plays the Jump
 * animation, applies an upward impulse of 20, clears the grounded flag and blocks further jumps
 * until Enable_Jump runs 0.1 seconds later.
 */
using UnityEngine;

namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Character.Hamkelasi
{
    public class Controller_Hamkelasi : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so other scripts can reach it from their own Start.
        /// </summary>
        public static Controller_Hamkelasi Instance;

        [SerializeField] private Controller_Sprite ControllerSprite;

        [SerializeField] private float JumpPower = 1;

        [SerializeField] private string State = "Run";

        private Rigidbody2D _playerRigidbody2D;
        /// <summary>
        /// Set true by every collision and false by each jump; Jump and Slide both return early
        /// while it is false.
        /// </summary>
        private bool _characterIsOnEarth;
        private bool _allowJump = true;
        public string tag = "Enemy";

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            _playerRigidbody2D = GetComponent<Rigidbody2D>();
            // Tags the object with the serialized tag field, which is "Enemy" unless changed in
            // the Inspector.
            gameObject.tag = tag;

            ControllerSprite.Set_Character_State();
        }


        void OnCollisionEnter2D(Collision2D col)
        {
            if (State.Equals("Run") == false)
            {
                ControllerSprite.Play_Sprite_Animation("Run");
            }

            _characterIsOnEarth = true;
        }


        public void Jump()
        {
            if (_allowJump == false)
            {
                return;
            }

            if (_characterIsOnEarth == false)
            {
                return;
            }

            if (State.Equals("Run") == false)
            {
                return;
            }

            ControllerSprite.Play_Sprite_Animation("Jump");
            int jumpPower = (int) (3f * JumpPower * Time.deltaTime);
            
            jumpPower = 20;
            
            _playerRigidbody2D.AddForce(new Vector2(0, jumpPower), ForceMode2D.Impulse);
            _characterIsOnEarth = false;
            _allowJump = false;

            // For 0.1 seconds, calls cannot add a second impulse even if a collision has already
            // set the grounded flag again. Invoke finds Enable_Jump by its name, so renaming that
            // method stops jumps from ever unlocking.
            Invoke("Enable_Jump", 0.1f);
        }

        public void Enable_Jump()
        {
            _allowJump = true;
        }


        public void Slide()
        {
            if (State.Equals("Run") == false)
            {
                return;
            }

            if (_characterIsOnEarth == false)
            {
                return;
            }

            ControllerSprite.Play_Sprite_Animation("Slide");
        }
    }
}
