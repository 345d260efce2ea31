/*
 * Broadcasts the inspector-set status and time through GameStatusData whenever ChangeStatus is
 * called, for example from a button event.
 */
using UnityEngine;

namespace ZalvaFen.Managers
{
    public class GameStatusOnAction : MonoBehaviour
    {
        [SerializeField] private GameStatus gameStatus;
        [SerializeField] private float timeOnAction;

        public void ChangeStatus()
        {
            GameStatusData.Instance.responseGameStatus.Invoke(gameStatus, timeOnAction);
        }
    }
}
