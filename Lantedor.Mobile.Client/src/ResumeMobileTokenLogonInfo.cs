using System.Collections.Generic;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Token logon that resumes a suspended session on the server of the load balancing group it
    /// was last connected to, rather than letting the group pick one.
    /// </summary>
    public class ResumeMobileTokenLogonInfo : MobileTokenLogonInfo
    {
        /// <summary>
        /// Constructs a new instance of ResumeMobileTokenLogonInfo
        /// </summary>
        /// <param name="server">The server of the group the session was last connected to; the logon goes there</param>
        /// <param name="directory">The directory the user signed in to</param>
        /// <param name="token">JSON Web Token (JWT) to authenticate with</param>
        /// <param name="loadBalancedServers">The servers of the load balancing group</param>
        public ResumeMobileTokenLogonInfo(string server, string directory, string token, IReadOnlyList<string> loadBalancedServers = null)
            : base(server, token, loadBalancedServers)
        {
            ResumedDirectory = directory;
        }

        /// <summary>
        /// Gets the directory the user signed in to.
        /// </summary>
        public string ResumedDirectory { get; }
    }
}
