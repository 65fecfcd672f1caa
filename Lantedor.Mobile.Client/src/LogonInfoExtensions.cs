using System;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using System.Collections.Generic;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Internal subclass of BasicLogonInfo to store known load balanced servers.
    /// </summary>
    public class MobileBasicLogonInfo : BasicLogonInfo
    {
        /// <summary>
        /// Property to keep track of the known load balanced servers.
        /// This is how the "Refresh" button is able to re-authenticate the connection.
        /// Not sending this load balanced server list would result in an exception in the SDK because it wouldn't know all the servers configured in the Load Balancing Group.
        /// </summary>
        public IReadOnlyList<string> KnownLoadBalancedServers { get; } = new List<string>();

        /// <summary>
        /// Constructs a new instance of MobileBasicLogonInfo
        /// </summary>
        /// <param name="directory">Server or cluster we want to connect to</param>
        /// <param name="username">Unprefixed username without domain</param>
        /// <param name="password">Credentials for the user</param>
        /// <param name="loadBalancedServers">Optional list of servers. Used to keep track of the load balanced group and allow for rerouting purposes.</param>
        /// <param name="deviceCookie">Optional identifier needed to allow connection from external clients to directories outside of trust zones.</param>
        public MobileBasicLogonInfo(string directory, string username, string password, IReadOnlyList<string> loadBalancedServers = null, string deviceCookie = null) : base(directory, username, password, deviceCookie)
        {
            if (loadBalancedServers != null)
            {
                // Copies the caller's list, so later changes to it do not affect this logon.
                KnownLoadBalancedServers = new List<string>(loadBalancedServers);
            }
        }
    }

    /// <summary>
    /// Internal subclass of TokenLogonInfo to store known load balanced servers.
    /// </summary>
    public class MobileTokenLogonInfo : TokenLogonInfo
    {
        /// <summary>
        /// Property to keep track of the known load balanced servers.
        /// This is how the "Refresh" button is able to re-authenticate the connection.
        /// Not sending this load balanced server list would result in an exception in the SDK because it wouldn't know all the servers configured in the Load Balancing Group.
        /// </summary>
        public IReadOnlyList<string> KnownLoadBalancedServers { get; }

        /// <summary>
        /// Constructs a new instance of MobileTokenLogonInfo
        /// </summary>
        /// <param name="directory">Server or cluster we want to connect to</param>
        /// <param name="token">JSON Web Token (JWT) to authenticate with</param>
        /// <param name="loadBalancedServers">Optional list of servers. Used to keep track of the load balanced group and allow for rerouting purposes.</param>
        public MobileTokenLogonInfo(string directory, string token, IReadOnlyList<string> loadBalancedServers = null) : base(directory, token)
        {
            if (loadBalancedServers != null)
            {
                KnownLoadBalancedServers = new List<string>(loadBalancedServers);
            }
        }
    }

    /// <summary>
    /// Internal class that extends the LogonInfo with internal logic that is mobile-specific.
    /// </summary>
    public static class LogonInfoExtensions
    {
        /// <summary>
        /// Returns a list of servers that are part of the load balancing group.
        /// </summary>
        public static IReadOnlyList<string> GetKnownLoadBalancedServers(this LogonInfo logonInfo)
        {
            // Both branches return a fresh copy, so callers may change the result without touching
            // the logon info.
            if (logonInfo is MobileBasicLogonInfo basicInfo)
            {
                if (basicInfo.KnownLoadBalancedServers != null)
                {
                    return new List<string>(basicInfo.KnownLoadBalancedServers);
                }
            }

            if (logonInfo is MobileTokenLogonInfo tokenInfo)
            {
                if (tokenInfo.KnownLoadBalancedServers != null)
                {
                    return new List<string>(tokenInfo.KnownLoadBalancedServers);
                }
            }

            // Other LogonInfo types, and a token logon with no server list, give an empty list
            // rather than null.
            return new List<string>();
        }

        /// <summary>
        /// Allows the target server to change in the logonInfo without using the constructor (which necessirates a password re-entry).
        /// </summary>
        /// <param name="logonInfo">Connection details to be used to authenticate.</param>
        /// <param name="server">New target.</param>
        public static LogonInfo AdjustServer(this LogonInfo logonInfo, string server)
        {
            if (logonInfo is MobileBasicLogonInfo basicInfo)
            {
                // The username, password, device cookie and server list are carried over, so
                // switching servers needs no new credentials.
                return new MobileBasicLogonInfo(server, basicInfo.Username, basicInfo.Password, basicInfo.KnownLoadBalancedServers, basicInfo.DeviceCookie);
            }
            else if (logonInfo is MobileTokenLogonInfo tokenInfo)
            {
                // The authorization header is passed back in as the token argument.
                return new MobileTokenLogonInfo(server, tokenInfo.AuthorizationHeader, tokenInfo.KnownLoadBalancedServers);
            }

            // Only the two mobile subclasses can be retargeted; any other LogonInfo throws.
            throw new ArgumentException("LogonInfo should be of type MobileBasicLogonInfo or MobileTokenLogonInfo");
        }
    }
}
