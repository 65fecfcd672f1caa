using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Sdk.Rest.Client.Standard.Connection
{
    /// <summary>
    /// Information collection for logon
    /// </summary>
    public abstract class LogonInfo
    {
        /// <summary>
        /// Building the authorization token depending on the derived class options
        /// </summary>
        public string AuthorizationHeader { get; protected set; }

        /// <summary>
        /// Target Lantedor Security Center directory to connect to
        /// </summary>
        public string Directory { get; }

        /// <summary>
        /// The cookie to be used for the connection
        /// </summary>
        public string DeviceCookie { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="directory">Target Lantedor Security Center directory to connect to</param>
        protected LogonInfo(string directory, string deviceCookie = null)
        {
            // Directory and cookie are fixed at construction; derived classes set only the
            // authorization header.
            Directory = directory;
            DeviceCookie = deviceCookie;
        }
    }

    /// <summary>
    /// Basic implementation of the logon information
    /// </summary>
    public class BasicLogonInfo : LogonInfo
    {
        /// <summary>
        /// Password field
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// Username field
        /// </summary>
        public string Username { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="directory">Target Lantedor Security Center directory to connect to</param>
        /// <param name="username">Username of the user to connect with</param>
        /// <param name="password">Password of the user to connect with</param>
        /// <param name="deviceCookie">Device cookie to be used for the REST connection</param>
        public BasicLogonInfo(string directory, string username, string password, string deviceCookie = null) :
            base(directory, deviceCookie)
        {
            Username = username;
            Password = password;
            // The header is computed once here, so Username and Password cannot change it later.
            AuthorizationHeader = RestConnection.BuildBasicAuthorizationHeader(Username, Password);
        }
    }

    /// <summary>
    /// Simple implementation to connect using a token
    /// </summary>
    public class TokenLogonInfo : LogonInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="directory">Target Lantedor Security Center directory to connect to</param>
        /// <param name="token">Token string to connect with</param>
        public TokenLogonInfo(string directory, string token) : base(directory)
        {
            // A token that already carries the "Token " prefix is used as is, so the prefix is
            // never doubled; a null token throws here.
            AuthorizationHeader = token.StartsWith("Token ") ? token : RestConnection.BuildTokenAuthorizationHeader(token);
        }
    }

    /// <summary>
    /// Basic implementation of the logon information using the authorization header property
    /// </summary>
    public class AuthorizationHeaderLogonInfo : LogonInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="directory">Target Lantedor Security Center directory to connect to</param>
        /// <param name="token">Complete authorization header to be applied with connection</param>
        public AuthorizationHeaderLogonInfo(string directory, string token) : base(directory)
        {
            // The value is used verbatim as the header, with no prefix added.
            AuthorizationHeader = token;
        }
    }
}
