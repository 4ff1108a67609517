/*
 * Public callback signatures for log messages, progress, stages and warnings, together with their
 * type enums.
 */
namespace Dalronia.Publisher.Logs
{
    public delegate void APLogMessageHandler(APLogMessageType type, string message, object source);

    /// <summary>
    /// Unknown is the only member, so a message type is zero unless a caller casts another number.
    /// </summary>
    public enum APLogMessageType : int
    {
        Unknown = 0,
    }

    public delegate void APLogProgressHandler(string description, double current, double overall);

    public delegate void APLogStageHandler(string stageDescription, string parentDescription, double weight);

    public delegate void APLogWarningHandler(APLogWarningType type, string message, object source);

    /// <summary>
    /// Besides Unknown at zero there are four warning kinds, numbered 1 to 4.
    /// </summary>
    public enum APLogWarningType : int
    {
        Unknown = 0,
        CssAttribute = 1,
        FoAttribute = 2,
        ImageNotFound = 3,
        ResourceNotFound = 4,
    }
}
