/// <summary>
/// Defines the available encryption modes for secure communication with the server.
/// </summary>
public enum EncryptionMode
{
    /// <summary>
    /// (0) The whole payload will be encrypted for sending.
    /// </summary>
    PayloadEncryption = 0,

    /// <summary>
    /// (10) Datagram encryption.
    /// </summary>
    DatagramEncryption = 10
}
