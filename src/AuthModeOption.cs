/// <summary>
/// Options for authentification modi.
/// </summary>
public enum AuthModeOption
{
    /// <summary>
    /// Values are fixed numbers; keep them when adding options.
    /// </summary>
    Auth = 0,
    AuthOnce = 1,
    AuthOnceWss = 2
}
