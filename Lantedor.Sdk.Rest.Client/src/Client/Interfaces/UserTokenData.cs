using System;
using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// A session token issued by the directory ("v2/Tokens/webtoken" or "systemtoken"), with how
    /// long it stays valid and the device cookie that lets the same device skip a second factor.
    /// </summary>
    public class UserTokenData
    {
        public string Token { get; set; }

        /// <summary>
        /// Time (UTC) after which the directory refuses the token.
        /// </summary>
        public DateTime ValidUntil { get; set; }

        /// <summary>
        /// Validity left when the token was issued; the client renews the token before it runs out.
        /// </summary>
        public long MillisecondsValid { get; set; }

        public string DeviceCookie { get; set; }

        /// <summary>
        /// The Authorization header value that presents this token.
        /// </summary>
        public string GetAuthentificationHeader()
        {
            return RestConnection.BuildTokenAuthorizationHeader(Token);
        }
    }
}
