/*
 * Stand-in of the GameAnalytics SDK class (outside library). It sends nothing anywhere: every
 * event it is sent is recorded in Events, kind and arguments in call order, as a reachable
 * analytics service would receive them.
 */
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<(string Kind, object[] Args)> Events = new List<(string Kind, object[] Args)>();

        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            IsInitialized = true;
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Events.Add(("Progression", new object[] {progressionStatus, progression01}));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01,
            string progression02)
        {
            Events.Add(("Progression", new object[] {progressionStatus, progression01, progression02}));
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId,
            string cartType = null)
        {
            Events.Add(("Business", new object[] {currency, amount, itemType, itemId, cartType}));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount,
            string itemType, string itemId)
        {
            Events.Add(("Resource", new object[] {flowType, currency, amount, itemType, itemId}));
        }
    }
}
