/// <summary>
/// Enum for logging-level.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Show only error messages.
    /// </summary>
    ErrorsOnly,

    /// <summary>
    /// Show errors and informational messages. 
    /// </summary>
    Informational,

    /// <summary>
    /// Show all messages.
    /// </summary>
    Full
}
