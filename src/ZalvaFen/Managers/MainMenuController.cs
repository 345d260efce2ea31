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

            if (PlayerPrefsManager.GetEndOfSeasonOneNotification() &&
                PlayerPrefsManager.GetSeasonEndStatus((int) Scene.Season.Second) == false)
            {
                if (PlayerPrefsManager.GetShowNextSeason((int) Scene.Season.First) == false)
                {
                    contentInteraction = FindObjectOfType<ContentInteraction>();
                    StartCoroutine(GoRight());
                    PlayerPrefsManager.SetShowNextSeason((int) Scene.Season.First, true);
                }
                else
                {
                    GoMainMenu();
                }
            }
            else if (PlayerPrefsManager.GetEndOfSeasonOneNotification() &&
                     PlayerPrefsManager.GetSeasonEndStatus((int) Scene.Season.Second))
            {
                if (PlayerPrefsManager.GetShowNextSeason((int) Scene.Season.Second) == false)
                {
                    contentInteraction = FindObjectOfType<ContentInteraction>();
                    StartCoroutine(GoRight());
                    PlayerPrefsManager.SetShowNextSeason((int) Scene.Season.Second, true);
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
