using System;


// Keys for sending encryption secret in Op Response.

/// <summary>
/// Defines a constant for each valid key within the "encryption data" returned by server on op for establishing encryption (in case that feature is available and used).
/// </summary>
/// <remarks>
/// Byte values are being sent.
/// </remarks>
public static class EncryptionDataParameters
{
    /// <summary>
    /// (0) Key for Mode in Operation Response for Init Encryption for Secure Communication.
    /// </summary>
    public const byte Mode = 0;

    /// <summary>
    /// (1) Key for Secret1 in Operation Response for Init Encryption for Secure Communication.
    /// </summary>
    public const byte Secret1 = 1;

    /// <summary>
    /// (2) Key for Secret2 in Operation Response for Init Encryption for Secure Communication.
    /// </summary>
    public const byte Secret2 = 2;
}
