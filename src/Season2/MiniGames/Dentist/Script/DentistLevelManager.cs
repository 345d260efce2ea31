/*
 * Finds the EyeController and every Tooth at Awake and exposes itself through instance; EyeClosing
 * forwards to BrushSelected. Update prints a message on every frame in which every tooth reports
 * ToothIsCleaned.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Season2.MiniGames.Dentist.Script
{
    public class DentistLevelManager : MonoBehaviour
    {
        public static DentistLevelManager instance;
        public ToolsType toolType;
        private EyeController eyeController;
        private Tooth[] teeth;

        private void Awake()
        {
            instance = this;
            eyeController = Object.FindObjectOfType<EyeController>();
            teeth = Object.FindObjectsOfType<Tooth>();
        }

        public void EyeClosing(bool state)
        {
            eyeController.BrushSelected(state);
        }

        private void Update()
        {
            if (GameIsDone())
                print("Game IS Done");
        }

        /// <summary>
        /// An empty teeth array also counts as done.
        /// </summary>
        bool GameIsDone()
        {
            for (int i = 0; i < teeth.Length; i++)
            {
                if (!teeth[i].ToothIsCleaned)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
