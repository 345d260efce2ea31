/*
 * Drives the runner's HUD and lose screen and decides when enough kills end the run. Start loads
 * the mission asset, hides the lose panel, shows the HUD after 1.7 seconds, and either shows the
 * tutorial or starts play at once through Manager_Gameplay. Setting EnemyKills updates its label
 * and may send the player to the bus scene. Panel_Lose_Show stops the music, swaps panels, copies
 * the final scores and freezes time.
 */
using ZalvaFen.MissionAndItems;
using Season1.MiniGames.Obnezo2Runner.Scripts.Other.Application;
using UnityEngine;
using UnityEngine.UI;

namespace Obnezo3.Season1.MiniGames.Obnezo2Runner.Scripts.Manager
{
    public class Manager_HUD : MonoBehaviour
    {
        public static Manager_HUD Instance;

        public bool HideLosePanelOnStart = true;
        public bool ShowHudPanelOnStart = true;

        public int RunDistance = 0;
        private int enemyKills;
        /// <summary>
        /// Every assignment, including one that repeats the current value, refreshes the label and
        /// re-runs the kill-goal check in SetEnemyKills.
        /// </summary>
        public int EnemyKills
        {
            get
            {
                return enemyKills;
            }
            set
            {
                enemyKills = value;
                SetEnemyKills();
            }
        }

        [SerializeField]
        private Missions.MissionName missionName;
        private Missions missionsSource;
        private const string MissionPath = "Mission/MissionItems";

        public Text TextRunDistance;
        public Text TextEnemyKills;
        public Text TextRunDistance_Final;
        public Text TextEnemyKills_Final;

        public Transform Panel_Lose;
        public Transform Panel_Hud;
        public Transform Panel_Tutorial;

        public Image Healthbar;

        public Animator MedalKill;


        public void Awake()
        {
            Instance = this;
        }

        public void Start()
        {
            // SetEnemyKills reads this asset, so EnemyKills must not be assigned before Start has
            // run.
            missionsSource = Resources.Load<Missions>(MissionPath);

            if (HideLosePanelOnStart)
                Panel_Lose_Hide();

            // Invoke finds Panel_HUD_Show by name, and the 1.7-second delay counts scaled time.
            if (ShowHudPanelOnStart)
                Invoke("Panel_HUD_Show", 1.7f);

            // When the tutorial is shown, Playing stays false here; Panel_Tutorial_Hide starts the
            // music but does not call Game_Play itself.
            if (Manager_Gameplay.Instance.ShowTutorialOnStart)
            {
                Panel_Tutorial_Show();
            }
            else
            {
                Panel_Tutorial_Hide();
                Manager_Gameplay.Instance.Game_Play();
            }
        }

        /// <summary>
        /// RunDistance is written by other scripts; this copies it to the label on each physics
        /// step.
        /// </summary>
        public void FixedUpdate()
        {
            TextRunDistance.text = RunDistance.ToString();
        }

        public void Panel_Lose_Show()
        {
            Manager_Audio.Instance.Mute = true;
            Manager_Audio.Instance.BackgroundMusicStop();

            Panel_HUD_Hide();

            Panel_Lose.gameObject.SetActive(true);

            TextRunDistance_Final.text = RunDistance.ToString();
            TextEnemyKills_Final.text = EnemyKills.ToString();

            // A time scale of 0 also halts FixedUpdate and pending Invoke calls.
            // Manager_Gameplay.Awake sets it back to 1 when ResetTimescaleOnStart is on.
            Time.timeScale = 0;
        }

        private void Panel_Lose_Hide()
        {
            Panel_Lose.gameObject.SetActive(false);
        }

        private void Panel_HUD_Show()
        {
            Panel_Hud.gameObject.SetActive(true);
        }

        private void Panel_HUD_Hide()
        {
            Panel_Hud.gameObject.SetActive(false);
        }

        private void Panel_Tutorial_Show()
        {
            Panel_Tutorial.gameObject.SetActive(true);
        }

        public void Panel_Tutorial_Hide()
        {
            Manager_Audio.Instance.BackgroundMusicPlay();
            Panel_Tutorial.gameObject.SetActive(false);
        }

        public void Healthbar_Update(float _healthValue)
        {
            // Health is taken on a 0 to 100 scale, so a value of 75 gives a fill of 0.75.
            Healthbar.fillAmount = _healthValue / 100;
        }

        private void SetEnemyKills()
        {
            TextEnemyKills.text = EnemyKills.ToString();

            // The goal is 3 kills while the selected mission is unfinished and 6 once it is done.
            // Because the check uses exact equality, the scene change fires only when the count
            // lands on that number.
            if (!missionsSource.mission[(int)missionName].infoForMission.missionIsDone)
            {
                if (EnemyKills == 3)
                {
                    Manager_Scene.instance.GoToBusInSide();
                }
            }
            else
            {
                if (EnemyKills == 6)
                {
                    Manager_Scene.instance.GoToBusInSide();
                }
            }
            
        }
    }
}
