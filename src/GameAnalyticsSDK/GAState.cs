/*
 * Enums for analytics events: error severity, gender, progression status and resource flow
 * direction.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        /// <summary>
        /// Each enum here reserves Undefined as 0, so its other members start at 1.
        /// </summary>
        Undefined = 0,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }
    public enum GAGender
    {
        Undefined = 0,
        male,
        female
    }
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start,
        Complete,
        Fail
    }
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source,
        Sink
    }
}
