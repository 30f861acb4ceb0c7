/*
 * Defines the analytics enums for resource flow direction, progression status, gender and error
 * severity. Each one starts with Undefined, which is therefore its default zero value.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
    public enum GAGender
    {
        Undefined,
        male,
        female
    }
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }
}
