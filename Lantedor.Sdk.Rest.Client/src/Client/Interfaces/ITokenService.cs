namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Connection;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Token service. RenewTokenAsync sends a renewal request and TokenApplied fires when a new
    /// token is produced.
    /// </summary>
    public interface ITokenService : ISecurityCenterService
    {
        /// <summary>
        /// Occurs when a new token is generated
        /// </summary>
        event EventHandler<UserTokenData> TokenApplied;

        /// <summary>
        /// How long before expiry the renewal is triggered, for example five minutes before the end
        /// of a one hour token.
        /// </summary>
        TimeSpan RenewTokenDelayBeforeEnd { get; set; }

        /// <summary>
        /// A List of privilege Guids requested with the token; the call GetUserToken also accepts
        /// its own privilege list.
        /// </summary>
        List<Guid> RequestedPrivileges { get; set; }

        /// <summary>
        /// Application type kept as a plain string.
        /// </summary>
        string TokenApplicationType { get; set; }

        /// <summary>
        /// Held as a TimeSpan, while the GetUserToken overloads take duration as a double, so the
        /// units must be converted between them.
        /// </summary>
        TimeSpan TokenValidity { get; set; }

        /// <summary>
        /// Generates a access token for the current entity the authorizationHeader is refering to
        /// </summary>
        /// <param name="authentificationHeader">The authentification header. Could be any of the following types :
        /// Basic - From Authentification - base64encode(username:password),
        /// Bearer - Bearer token,
        /// Negotiate - Windows Authentification
        /// In case of Window Authentification Negotiate base64encode(token)</param>
        /// <returns>A <see cref="UserTokenData"/> encapsulating the new token and additional information.</returns>
        Task<UserTokenData> GetUserToken(string authentificationHeader, string applicationType);

        /// <summary>
        /// Generates a access token for the current entity
        /// </summary>
        /// <param name="authentificationHeader">The authentification header. Could be any of the following types :
        /// Basic - From Authentification - base64encode(username:password),
        /// Bearer - Bearer token,
        /// Negotiate - Windows Authentification
        /// In case of Window Authentification Negotiate base64encode(token)</param>
        /// <param name="applicationType">The application type to retrieve the token for</param>
        /// <param name="privs">The required privileges</param>
        /// <param name="duration">The duration of the token</param>
        /// <param name="deviceCookie">The device cookie. This is used to validate if a device has been previously used to connect, or it is a new device. Normally, only Config Tool uses it.</param>
        /// <returns>A <see cref="UserTokenData"/> encapsulating the new token and additional information.</returns>
        Task<UserTokenData> GetUserToken(string authentificationHeader, string applicationType, List<Guid> privs, double duration, string deviceCookie = null);

        /// <summary>
        /// Generate a new system token for window session. Read permission on Application Settings and User are requested by default.
        /// </summary>
        /// <param name="authentificationHeader">The authentification header. Could be any of the following types :
        /// Basic - From Authentification - base64encode(username:password),
        /// Bearer - Bearer token,
        /// Negotiate - Windows Authentification
        /// In case of Window Authentification Negotiate base64encode(token)</param>
        /// <param name="applicationType">The application type to retrieve the token for</param>
        /// <param name="duration">The duration of the token</param>
        Task<UserTokenData> GetUserSystemToken(string authentificationHeader, string applicationType, double duration);

        /// <summary>
        /// Gets the current access token rights.
        /// </summary>
        /// <returns> <see cref="TokenIdentityClaims"/> encapsulating the current access token rights</returns>
        Task<TokenIdentityClaims> GetTokenIdentityClaimsAsync(string authorizationHeaderOverride = null);

        /// <summary>
        /// Sends a request to refresh the token
        /// </summary>
        Task RenewTokenAsync(string deviceCookie = null);
    }
}
