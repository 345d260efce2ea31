/*
 * On Start, reports the MiniGameMenu status with a zero time through GameStatusData's
 * responseGameStatus callback.
 */
using ZalvaFen.Hud.Interfaces;
using ZalvaFen.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaFen.Hud
{
    public class MiniGameController : MonoBehaviour
    {
        private void Start()
        {
            GameStatusData.Instance.responseGameStatus.Invoke(GameStatus.MiniGameMenu, 0f);
        }

       
    }
}
