/*
 * Steps through level objects. GotoNextLevel waits 1.5 s over two yields, hides the current level
 * and shows the next one. When the last level has been passed, it loads the scene at build index
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Season2.MiniGames.Electrification.Script
{
    public class LevelManager : MonoBehaviour
    {
        public static LevelManager instance;
        public Electrification[] levelControllers;
        public GameObject[] levels;

        public int currentLevel;

        private void Awake()
        {
            instance = this;
            currentLevel = 0;
        }

        public void GotoNextLevel()
        {
            StartCoroutine(NextLevel());
        }

        private IEnumerator NextLevel()
        {
            yield return new WaitForSeconds(1.0f);
            yield return new WaitForSeconds(0.5f);
            levels[currentLevel].SetActive(false);
            // The index advances before the bounds check, so finishing the last entry makes it
            // equal levels.Length.
            currentLevel++;
            if (currentLevel >= levels.Length)
            {
                // Build index 0 is the first scene listed in the build settings.
                SceneManager.LoadScene(0);
            }
            else
            {
                levels[currentLevel].SetActive(true);
            }
        }


    }
}
