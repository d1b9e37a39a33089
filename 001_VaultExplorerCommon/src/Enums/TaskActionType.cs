namespace VaultExplorer.Common.Enums;

public enum TaskActionType
{
    /// <summary>
    /// Zero is Unknown, so a default value is never taken as Request.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// No action: the same value as Unknown.
    /// </summary>
    None = Unknown,

    /// <summary>
    /// Request new something.
    /// </summary>
    Request = 1,

    /// <summary>
    /// Approve existing thing or the request.
    /// </summary>
    Approve = 2,

    /// <summary>
    /// Reject the request.
    /// </summary>
    Reject = 3,

    /// <summary>
    /// Cancel the request.
    /// </summary>
    Cancel = 4,

    /// <summary>
    /// Inform someone about status of the request.
    /// </summary>
    Informing = 5,

    /// <summary>
    /// Remind someone about request.
    /// </summary>
    Remind = 6
}
