/*
 * Declares one callback for each App Tracking Transparency authorization status GameAnalytics
 * reports.
 */
namespace GameAnalyticsSDK
{
    public interface IGameAnalyticsATTListener
    {
        void GameAnalyticsATTListenerNotDetermined();

        void GameAnalyticsATTListenerRestricted();

        void GameAnalyticsATTListenerDenied();

        void GameAnalyticsATTListenerAuthorized();
    }
}
