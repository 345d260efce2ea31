/*
 * Wraps the GameAnalytics SDK: the component initializes it in Start, and static helpers report
 * donations and level play time.
 */
using GameAnalyticsSDK;
using UnityEngine;

namespace ZalvaFen.Network
{
    public class GameAnalyticsController : MonoBehaviour
    {
        private static float _startTime;


        private void Start()
        {
            GameAnalytics.Initialize();
        }


        /// <summary>
        /// Reports each donation twice, as a business event and as a resource event, both in
        /// currency "Toman" with item type "Donate".
        /// </summary>
        public static void SendPurchaseData(int price, string productId)
        {
            GameAnalytics.NewBusinessEvent("Toman", price, "Donate", productId);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Undefined, "Toman", price, "Donate", productId);
        }

        /// <summary>
        /// One static start time serves all levels, so a second Start before End overwrites it. End
        /// sends the elapsed time as the progression's second level string; for example start 12.5
        /// and end 40 give "27.5".
        /// </summary>
        public static void SetPlayTimeStatus(LevelStatus levelStatus, string levelName, float time)
        {
            switch (levelStatus)
            {
                case LevelStatus.Start:
                    _startTime = time;
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, levelName);
                    break;
                case LevelStatus.End:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelName,
                        (time - _startTime).ToString());
                    break;
            }
        }

        public enum LevelStatus
        {
            Start,
            End
        }
    }
}
