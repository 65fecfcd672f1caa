namespace Lantedor.Sdk.Rest.Client
{
    public static class Globals
    {

        #region header names

            public const string AuthorizationHeader = "Authorization";

            // Header used in 4.3 to change the token.
            // In 3.8 and ealier, this header was used to renew the user token
            public const string NewAuthorizationHeader = "NewAuthorization";


            public const string AllowImpersonateHeader = "AllowImpersonate";

            public const string ImpersonateServiceCredentialHeader = "ImpersonateServiceCredential";

            public const string ImpersonateAppHeader = "ImpersonateApp";

            public const string ImpersonatedAppIdHeader = "ImpersonatedAppId";

            /// <summary>
            /// URL encoded Base64 Public Key blob (Microsoft Crypto format) of the Client that invoked the request or AuthToken request (only available on 2.3+ roles)
            /// </summary>
            public const string PublicKeyHeader = "PublicKey";

            /// <summary>
            /// Dedicated session guid (Only available on Role 2.3+)
            /// </summary>
            public const string DedicatedSessionIdHeader = "DedicatedSessionId";

            /// <summary>
            /// Timeout of SSE connection in minutes (Only available on Role 3.0+), default: 7200 minutes (5 days)
            /// </summary>
            public const string SessionTimeoutHeader = "SessionTimeout";

            /// <summary>
            /// Identifies the session and the machine name (Role 3.6+)
            /// </summary>
            public const string RestAppNameHeader = "RestAppName";

            /// <summary>
            /// Used to override http methods such as POST, DELETE, and PUT when firewalls or proxies filter them out
            /// </summary>
            public const string XHttpMethodOverrideHeader = "X-HTTP-Method-Override";

        #endregion

        /// <summary>
        /// Period in milliseconds, so 5000 is a check every five seconds.
        /// </summary>
        public const int SSEIdleTimerPeriod = 5000;

        /// <summary>
        /// First Security Center version whose answers use the current formats; older servers need
        /// the legacy parsers.
        /// </summary>
        public static readonly System.Version SecurityCenterVersion510 = new System.Version(5, 10);

        /// <summary>
        /// Query size limit; the value 1000 is a count, not a byte size.
        /// </summary>
        public const int QuerySizeThreshold = 1000;
    }
}
