/*
 * Orders Resolution values for sorted collections by using the type's own greater-than and
 * less-than operators, returning 1, -1 or 0.
 */
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Mobile.Video.Helpers
{
    internal sealed class ResolutionComparer : IComparer<Resolution>
    {
        public int Compare(Resolution a, Resolution b)
        {
            if (a > b) return 1;
            if (a < b) return -1;
            return 0;
        }
    }
}
