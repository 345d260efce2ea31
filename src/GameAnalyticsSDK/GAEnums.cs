/*
 * GameAnalytics event parameters are typed by these enums: error severity, progression status,
 * resource flow direction, and the ad action, error and type. Each enum lists Undefined first,
 * with no explicit values. Undefined is therefore 0, the value any unassigned field of these types
 * holds.
 */
namespace GameAnalyticsSDK
{
    /// <summary>
    /// Error severities used in GameAnalytics for error events.
    /// </summary>
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
          Error,
        Critical,
    }

    /// <summary>
    /// Progression statuses used in GameAnalytics for progression events.
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail,
    }

    /// <summary>
    /// Resource currency flow types used in GameAnalytics resource event.
    /// </summary>
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink,
    }

    #region Ad

    /// <summary>
    /// Ad actions range from request and load through show, click and reward, plus a failed show.
    /// </summary>
    public enum GAAdAction
    {
        Undefined,
        Clicked,
        Show,
        FailedShow,
        RewardReceived,
        Request,
        Loaded,
    }

    /// <summary>
    /// The different error codes that can be returned to GameAnalytics in Ad event.
    /// </summary>
    public enum GAAdError
    {
        Undefined,
        Unknown,
        Offline,
        NoFill,
        InternalError,
        InvalidRequest,
        UnableToPrecache,
    }

    /// <summary>
    /// The ad format is reported alongside the ad action and any ad error.
    /// </summary>
    public enum GAAdType
    {
        Undefined,
        Video,
        RewardedVideo,
        Playable,
        Interstitial,
        OfferWall,
        Banner,
    }

    #endregion
}
