/*
 * Fills a grid of checkpoint slots when the menu is enabled. For each checkpoint in the loaded
 * CheckpointLevels asset whose scene has a saved checkpoint and is not shown yet, it takes the
 * first free slot, enables its image and button, points the button's checkpoint script at that
 * scene and sets the level picture. It also hides the first-load button once the intro scene's
 * checkpoint exists. checkpointImage and checkpointButton are parallel lists indexed by slot, and
 * a slot counts as free while its image is disabled.
 */
using System.Collections.Generic;
using ZalvaFen.Managers;
using ZalvaFen.MissionAndItems;
using ZalvaFen.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class CheckPointMenu : MonoBehaviour
    {
        public List<Image> checkpointImage;
        public List<Button> checkpointButton;
        /// <summary>
        /// Holds the scene values already placed, in fill order; it keeps OnEnable from adding a
        /// level twice when the menu is re-enabled.
        /// </summary>
        public List<int> checkpointIndex;
        private const string MissionPath = "Mission/MissionItems";
        private CheckpointLevels checkPointSource;
        private const string CheckPointPath = "HUD/CheckPointItems";
        [SerializeField] private Button firstLoadButton;
        [SerializeField] private AudioData buttonFx;
        [SerializeField] private ScenesList sceneToLoadFirstIntro;

        private void OnEnable()
        {
            checkPointSource = Resources.Load<CheckpointLevels>(CheckPointPath);
            for (int i = 0; i < checkPointSource.checkPoint.Length; i++)
            {
                if (PlayerPrefsManager.GetCheckpointStatus(checkPointSource.checkPoint[i].levelName) &&
                    !checkpointIndex.Contains((int)checkPointSource.checkPoint[i].levelName))
                {
                    AddUnlockedLevel(checkPointSource.checkPoint[i].levelName);
                }
            }
            FirstLoad();

        }

        private void FirstLoad()
        {
            firstLoadButton.gameObject.SetActive(!PlayerPrefsManager.GetCheckpointStatus(sceneToLoadFirstIntro));
        }

        private void AddUnlockedLevel(ScenesList scenesName)
        {
            for (int i = 0; i < checkpointImage.Count; i++)
            {
                // When every image is already enabled, the level is not shown.
                if (!checkpointImage[i].enabled)
                {
                    checkpointIndex.Add((int)scenesName);
                    checkpointImage[i].enabled = true;
                    checkpointButton[i].enabled = true;

                    // Either season's button script may sit on the slot, and each one found
                    // receives the scene.
                    if (checkpointButton[i].GetComponent<CheckPointButton>() != null)
                    {
                        checkpointButton[i].GetComponent<CheckPointButton>().sceneName = scenesName;
                    }

                    if (checkpointButton[i].GetComponent<Season2CheckPointButton>() != null)
                    {
                        checkpointButton[i].GetComponent<Season2CheckPointButton>().sceneName = scenesName;
                    }

                    for (int j = 0; j < checkPointSource.checkPoint.Length; j++)
                    {
                        // If several entries share the scene, the last matching entry's image is
                        // used.
                        if (scenesName == checkPointSource.checkPoint[j].levelName)
                        {
                            checkpointImage[i].sprite = checkPointSource.checkPoint[j].levelImage;
                        }
                    }

                    return;
                }
            }
        }

        public void RemoveUnlockedLevel(int levelIndex)
        {
            // Uses the position of levelIndex in checkpointIndex as the slot to clear; a value
            // that is not present changes nothing.
            for (int i = 0; i < checkpointIndex.Count; i++)
            {
                if (checkpointIndex[i] == levelIndex)
                {
                    checkpointIndex.Remove(levelIndex);
                    checkpointImage[i].sprite = null;
                    checkpointImage[i].enabled = false;
                    checkpointButton[i].enabled = false;
                    return;
                }
            }
        }
    }
}
