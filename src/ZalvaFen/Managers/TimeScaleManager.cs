/*
 * Pauses or resumes game time in response to game status broadcasts. Each status starts a
 * coroutine that waits the given delay, then sets Time.timeScale to 1 for play statuses and to 0
 * for win, lose and pause popups.
 */
using System.Collections;
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class TimeScaleManager : MonoBehaviour
    {
        private void Start()
        {
            GameStatusData.Instance.responseGameStatus += TimeScaleResponse;
        }

        private void TimeScaleResponse(GameStatus status, float time)
        {
            StartCoroutine(Timer(status, time));
        }

        IEnumerator Timer(GameStatus status, float time)
        {
            // WaitForSeconds counts scaled time, so a nonzero delay begun while timeScale is 0
            // only elapses once time runs again.
            yield return Yielding.Get(time);
            // Statuses not listed leave timeScale as it is; overlapping coroutines take effect in
            // the order they finish.
            switch (status)
            {
                case GameStatus.MainMenu:
                    Time.timeScale = 1;
                    break;
                
                case GameStatus.InGame:
                    Time.timeScale = 1;
                    break;
                
                case GameStatus.MiniGame:
                    Time.timeScale = 1;
                    break;
                
                case GameStatus.NestedMiniGame:
                    Time.timeScale = 1;
                    break;
                
                case GameStatus.WinPopup:
                    Time.timeScale = 0;
                    break;
                
                case GameStatus.LoosPopup:
                    Time.timeScale = 0;
                    break;
                
                case GameStatus.PausePopup:
                    Time.timeScale = 0;
                    break;
            }
        }
    }
}
