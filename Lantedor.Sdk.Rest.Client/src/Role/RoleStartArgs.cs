namespace Lantedor.Sdk.Rest.Client.Role
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Used to pass arguments into the Role object.
    /// </summary>
    public class RoleStartArgs
    {
        /// <summary>
        /// The role's unique ID
        /// </summary>
        public Guid RoleInstanceId { get; set; }

        /// <summary>
        /// The ServerId property has no summary comment. Like RoleInstanceId, it is a plain Guid
        /// that defaults to Guid.Empty when it is not set.
        /// </summary>
        public Guid ServerId { get; set; }

        /// <summary>
        /// The Rest url.  Example: "http://localhost:80", the role is responsible for forming the url path up to /v1 or /v2 but since the server will determine what port(s) are available the destination role cannot form the URL its self.
        /// </summary>
        public string RestUrl { get; set; }

        /// <summary>
        /// The Admin token.  This is used for the Role to communicate back with the server.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// The thumbprint of the certificate that is used for securing HTTP communications
        /// </summary>
        public string CertThumbprint { get; set; }

        /// <summary>
        /// The local application is not launched (created) by the role config tool. 
        /// Meaning that the local process doe not close automatically when the
        /// role config tool closes for some reason (crash, etc.)  Set this to the
        /// parent processes ID that has created this process so that we can monitor when the parent process closes so that it
        /// can be terminated at the same time.
        /// </summary>
        public int ParentProcessId { get; set; } = -1;

        /// <summary>
        /// The result is Base64 text, so it can be stored or passed as a string. It can only be
        /// read back with Unprotect using the same entropy and scope, and on the same user or
        /// machine.
        /// </summary>
        public static string Protect(string stringToEncrypt, string optionalEntropy, DataProtectionScope scope)
        {
            return Convert.ToBase64String(
                ProtectedData.Protect(
                    Encoding.UTF8.GetBytes(stringToEncrypt),
                    optionalEntropy != null ? Encoding.UTF8.GetBytes(optionalEntropy) : null,
                    scope));
        }

        /// <summary>
        /// A wrong entropy value, the wrong scope or tampered data makes ProtectedData.Unprotect
        /// throw CryptographicException. Input that is not valid Base64 throws FormatException.
        /// </summary>
        public static string Unprotect(string encryptedString, string optionalEntropy, DataProtectionScope scope)
        {
            return Encoding.UTF8.GetString(
                ProtectedData.Unprotect(
                    Convert.FromBase64String(encryptedString),
                    optionalEntropy != null ? Encoding.UTF8.GetBytes(optionalEntropy) : null,
                    scope));
        }
    }
}
