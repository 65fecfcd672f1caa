/*
 * Holds the result of a directory trust check: trusted defaults to false, and reachable and
 * well-formed default to true.
 */
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.SecurityCenterMobile.Common.Data
{
    public class DirectoryTrustedResult : IDirectoryTrustedResult
    {
        public bool IsDirectoryTrusted { get; set; }

        public bool IsDirectoryReachable { get; set; } = true;

        public bool IsDirectoryWellFormed { get; set; } = true;
    }
}
