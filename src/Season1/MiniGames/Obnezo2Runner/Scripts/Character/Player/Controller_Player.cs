/*
 * Moves and controls the runner hero. Update shifts it right at runSpeed and reports the distance
 * run to the HUD. Jump, slide and boost are gated on ground contact, the state string and the
 * current form. Collisions serve both as landing and as melee: touching an enemy plays the fight
 * animation and hits the enemy each physics step for a limited time. The Mahdiar and MahdiarMorgh
 * forms swap on boost and prefix every animation state name, and nothing moves while
 * Manager_Gameplay reports that play has stopped.
 */
using System.Collections;
using UnityEngine;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using Season1.MiniGames.Obnezo2Runner.Scripts.Manager.Environment;
using ZalvaFen.Managers;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player
{
    public class Controller_Player : MonoBehaviour
    {
        public static Controller_Player instance;
        public float runSpeed;

        
        
        /// <summary>
        /// Impulse strengths for the two forms. Mahdiar_Jump picks one by the current
        /// obnezoAnimationState.
        /// </summary>
        [Range(10, 30)] [SerializeField] private int jumpMahdiarPower;
        [Range(10, 30)] [SerializeField] private int jumpMorghPower;
        
        /// <summary>
        /// Jump and slide run only while this equals Run, and an empty value stops forward
        /// movement. Animator_SetState plays animations but does not change this field.
        /// </summary>
        [SerializeField] private string state = "Run";
        [SerializeField] private Animator obnezoAnimator;
        [SerializeField] private MahdiarStateEnum obnezoAnimationState;
        private static readonly int Speed = Animator.StringToHash("Speed");
        private Transform playerTransform;
        private Rigidbody2D playerRb;
        private bool characterIsOnEarth;
        private bool allowJump = true;
        private int jumpPower;
        private Vector2 playerStartPosition;
        [SerializeField] private Controller_Health enemyHealth;
        [SerializeField] private Controller_Health controllerHealth;
        /// <summary>
        /// Seconds of damaging enemy contact left. Each collision enter or exit with an enemy
        /// resets it to 2, and both the contact countdown and the far-away countdown subtract from
        /// it.
        /// </summary>
        private float enemyKillDelay = 3;
    
        /// <summary>
        /// Copied onto the GameObject's tag in Start, so tag checks for Player elsewhere depend on
        /// this value.
        /// </summary>
        public string tag = "Player";
        private const float Delay = 0.1f;

        public enum MahdiarStateEnum
        {
            Mahdiar,
            MahdiarMorgh
        }
    
    
        private void Awake()
        {
            instance = this;
        }
        void Start()
        {
            playerTransform = GetComponent<Transform>();
            playerRb = GetComponent<Rigidbody2D>();
            Manager_Camera.Instance.Character = playerTransform;
            gameObject.tag = tag;
            // Animation speed is set once from the starting runSpeed; for example, a runSpeed of
            // 20 gives 0.5. Later boosts change movement but not this value.
            obnezoAnimator.SetFloat(Speed, (runSpeed / 40));
            playerStartPosition = playerTransform.position;
        }

        void Update()
        {

            if (!Manager_Gameplay.Instance.Playing)
                return;
            
            // The cast truncates, so 12.9 units past the start shows as 12.
            Manager_HUD.Instance.RunDistance = (int)(playerTransform.position.x - playerStartPosition.x);
            PlayerControl();
        }

        private void FixedUpdate()
        {
           

            if (!Manager_Gameplay.Instance.Playing)
                return;
            // Counts down only while the enemy is more than 7 units away and controllerHealth
            // reports Dead. When the delay reaches zero, the enemy is marked dead too.
            if (Manager_Gameplay.Instance.DistanceBetweenPlayerAndEnemy > 7 && controllerHealth.Dead)
            {
                enemyKillDelay -= Time.deltaTime;
                if (enemyKillDelay <= 0)
                {
                    enemyHealth.Dead = true;
                }
            }
        }

        void PlayerControl( )
        {
            if (string.IsNullOrEmpty(state))
                return;
            playerTransform.Translate(runSpeed * Time.deltaTime * Vector2.right);
        }

        public void Mahdiar_StopRun()
        {
            runSpeed = 0f;
        }

        void ChangeState()
        {
            if(obnezoAnimationState == MahdiarStateEnum.Mahdiar)
            {
                obnezoAnimationState = MahdiarStateEnum.MahdiarMorgh;
            }
            else if(obnezoAnimationState == MahdiarStateEnum.MahdiarMorgh)
            {
                obnezoAnimationState = MahdiarStateEnum.Mahdiar;
            }
            // After switching to the MahdiarMorgh form this plays MahdiarMorghRun, because the
            // enum converts to its member name.
            obnezoAnimator.Play(obnezoAnimationState + "Run");
        }
        
        /// <summary>
        /// when boost button clicked Invoked by <see cref="Controller_Boost"/>
        /// </summary>
        public void ActiveBoost()
        {
            ChangeState();
            // Boost and un-boost add and remove the same 3, so a matched pair restores the earlier
            // speed.
            runSpeed += 3;
            Manager_Audio.Instance.BackgroundMusicSpeedup();
        }
        /// <summary>
        /// when boost button changed Invoked by <see cref="Controller_Boost"/>
        /// </summary>
        public void DeActiveBoost()
        {
            ChangeState();
            runSpeed -= 3;
            Manager_Audio.Instance.BackgroundMusicSpeedReset();
        }

    
        void OnCollisionEnter2D(Collision2D col)
        {
            if (!obnezoAnimator.GetCurrentAnimatorStateInfo(0).IsName(obnezoAnimationState + "Run"))
            {
                Animator_SetState("Run");
            }
            // Any collision counts as landing, which makes Mahdiar_Jump and Mahdiar_Slide
            // available again.
            characterIsOnEarth = true;
            if (col.transform.tag.Equals("Enemy"))
            {
                obnezoAnimator.Play("MahdiarFight");
                col.transform.GetComponent<Controller_Health>().StartBurnEffect();
                // Gives 2 seconds of damaging contact with this enemy.
                enemyKillDelay = 2;
            }
        }


        void OnCollisionStay2D( Collision2D col)
        {
            if (!col.transform.tag.Equals("Enemy"))
            {
                return;
            }
            
            if (!obnezoAnimator.GetCurrentAnimatorStateInfo(0).IsName("MahdiarFight"))
            {
                obnezoAnimator.Play("MahdiarFight");
            }
            enemyKillDelay -= Time.deltaTime;
            // Hit is called on every physics step while the remaining delay is not negative. About
            // 2 seconds of hits follow each fresh contact, after which contact stays harmless
            // until exit resets the delay.
            if (enemyKillDelay >= 0)
            {
                col.transform.GetComponent<Controller_Health>().Hit();

            }
           
        }

        void OnCollisionExit2D(Collision2D col)
        {
            if (!col.transform.tag.Equals("Enemy"))
                return;
            enemyKillDelay = 2;
            Animator_SetState("Run");
            // DisableBornEffect is a coroutine on the enemy's health, but it is started on this
            // player, so it stops if the player is disabled.
            StartCoroutine(col.transform.GetComponent<Controller_Health>().DisableBornEffect());
           
        }

        public void Mahdiar_Jump()
        {
            if(!allowJump)
                return;
            if(!characterIsOnEarth)
            return;
            if (!state.Equals("Run"))
            {
                return;
            }
            
            Animator_SetState("Jump");
            if (obnezoAnimationState == MahdiarStateEnum.Mahdiar)
            {
                jumpPower = jumpMahdiarPower;
            }
            else if (obnezoAnimationState == MahdiarStateEnum.MahdiarMorgh)
            {
                jumpPower = jumpMorghPower;
            }
            
            Manager_Camera.Instance.CameraJumpZoom();
            playerRb.AddForce(new Vector2(0, jumpPower), ForceMode2D.Impulse);
            // EnableJump blocks another jump for Delay seconds and clears the ground flag. Only
            // the next collision enter sets that flag again.
            StartCoroutine(EnableJump());
        }

        /// <summary>
        /// Invoked when Trigger Jump Enable 
        /// </summary>
        public void Enable_Jump()
        {
            allowJump = true;
        }
        private IEnumerator EnableJump()
        {
            allowJump = false;
            characterIsOnEarth = false;
            yield return Yielding.Get(Delay);
            allowJump = true;
        }

        public void Mahdiar_Slide()
        {
            if(!state.Equals("Run"))
                return;
            if( !characterIsOnEarth)
                return;
            // The MahdiarMorgh form cannot slide.
            if (obnezoAnimationState == MahdiarStateEnum.MahdiarMorgh)
                return;
            
            Manager_Camera.Instance.CameraSlideZoom();
            Animator_SetState("Slide");
        }

        public Vector3 GetMahdiarPosition() => transform.position;

        public void Animator_SetState(string newName)
        {
            // Prefixes the form name, so Jump becomes MahdiarJump or MahdiarMorghJump.
            newName = obnezoAnimationState + newName;
            if (string.IsNullOrEmpty(newName))
                return;
            obnezoAnimator.Play(newName);
        }
    }
}
