/*
 * Decides what the main menu scene opens to. Coming back from the mini-game menu goes straight to
 * MiniGameMenu. After the end-of-season-one notice, the season menu opens once per season and
 * scrolls one step right, with a stored flag making this happen only the first time. Otherwise the
 * main menu opens.
 */
using System.Collections;
using ZalvaFen.Hud;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class MainMenuController : MonoBehaviour
    {
        [SerializeField] private ContentInteraction contentInteraction;
        [SerializeField] private ChangeSceneData changeSceneData;

        private void Start()
        {
            if (PlayerPrefsManager.GetEnterFromMiniGameMenu())
            {
                GameStatusData.Instance.responseGameStatus(GameStatus.MiniGameMenu, 0);
                return;
            }

            // While Season 2 has not ended, the one-time showing is tracked under Season1; once it
            // has ended, the same check is tracked under Season2.
            if (PlayerPrefsManager.GetEndOfSeasonOneNotification() &&
                PlayerPrefsManager.GetSeasonEndStatus((int) Scene.Season.Season2) == false)
            {
                if (PlayerPrefsManager.GetShowNextSeason((int) Scene.Season.Season1) == false)
                {
                    contentInteraction = FindObjectOfType<ContentInteraction>();
                    // The flag is stored right after the coroutine starts, so the scroll is not
                    // repeated on later visits even if the scene is left before it finishes.
                    StartCoroutine(GoRight());
                    PlayerPrefsManager.SetShowNextSeason((int) Scene.Season.Season1, true);
                }
                else
                {
                    GoMainMenu();
                }
            }
            else if (PlayerPrefsManager.GetEndOfSeasonOneNotification() &&
                     PlayerPrefsManager.GetSeasonEndStatus((int) Scene.Season.Season2))
            {
                if (PlayerPrefsManager.GetShowNextSeason((int) Scene.Season.Season2) == false)
                {
                    contentInteraction = FindObjectOfType<ContentInteraction>();
                    StartCoroutine(GoRight());
                    PlayerPrefsManager.SetShowNextSeason((int) Scene.Season.Season2, true);
                }
                else
                {
                    GoMainMenu();
                }
            }
            else
            {
                GoMainMenu();
            }
        }

        private IEnumerator GoRight()
        {
            changeSceneData.lastMenuStatus(true);
            GameStatusData.Instance.responseGameStatus(GameStatus.SeasonMenu, 0);
            // Waits on Yielding.Get(1) after switching to the season menu, so the scroll happens
            // only once that menu is up.
            yield return Yielding.Get(1);
            contentInteraction.RightButton();
        }

        private void GoMainMenu()
        {
            changeSceneData.lastMenuStatus(true);
            GameStatusData.Instance.responseGameStatus(GameStatus.MainMenu, 0);
        }
    }
}
