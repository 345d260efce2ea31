/*
 * Runs the fire button's charge meter and fires shots. A repeating invoke starts 3 seconds in,
 * fills the image while Manager_Gameplay is playing, and stops at full, which makes one shot
 * available. ActiveBoost spends that shot and calls Fire, which empties the meter, restarts
 * charging, and spawns one projectile at the fire point.
 */
using UnityEngine;
using UnityEngine.UI;
using Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager;
using ZalvaFen.Managers;

namespace Season1.MiniGames.Obnezo2Runner.Scripts.Character.Player
{
    public class Controller_Player_Gun : MonoBehaviour
    {
        [SerializeField] private Image BoostImage;   
        [Range(0.0001f, 0.01f)] [SerializeField] private float BoostCharjeRate = 0.01f;   
        [Range(0.0001f, 0.01f)] [SerializeField] private bool BoostAviable = false;   
        [SerializeField] private Transform ProjectileFirePosition;   
        [SerializeField] private GameObject Projectile;

        private Color _tempColor;

        private void Start()
        {
            _tempColor = BoostImage.color;
            // BoostCharje runs every 0.01 s after a 3 s delay. With BoostCharjeRate at 0.01, it
            // needs 100 ticks to fill the meter.
            InvokeRepeating("BoostCharje", 3, 0.01f);
        }
    
    /// <summary>
    /// Invoked by boost button Btn_Boost_Fire
    /// </summary>
    public void ActiveBoost()
        {
            if (!BoostAviable)
                return;
        
            
            BoostAviable = false;
            // Stops any charging before Fire starts a new repeat, so only one charging invoke
            // runs.
            CancelInvoke("BoostCharje");
            Fire();
        }

        /// <summary>
        /// Invoke when fire
        /// </summary>
        public void Fire()
        {
            Use();

            Instantiate(Projectile, ProjectileFirePosition.position, ProjectileFirePosition.rotation);
        }

        private void Use()
        {
            BoostImage.fillAmount = 0;
            InvokeRepeating("BoostCharje", 3, 0.01f);
        }
        private void BoostCharje()
        {
            // Returns without cancelling, so the invoke keeps ticking and resumes filling once
            // play resumes.
            if (!Manager_Gameplay.Instance.Playing)
            {
                return;
            }
            
            BoostImage.fillAmount += BoostCharjeRate;
            _tempColor.a = 0.5f;
            if (BoostImage.fillAmount >= 1)
            {
                BoostAviable = true;
                CancelInvoke("BoostCharje");
                _tempColor.a = 1f;
            }
            
            BoostImage.color = _tempColor;
        }
    }
}
