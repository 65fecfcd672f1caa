/*
 * Formats a bit rate in the largest decimal unit it strictly exceeds, with at most two decimals;
 * exactly 1000000 gives "1000 kbps".
 */
namespace Lantedor.Mobile.Windows.Controls.Helpers
{
    public static class StringHelper
    {
        public static string GetSmartBitRate(double bitrate)
        {
            if(bitrate > 1000000000)
            {
                return $"{bitrate / 1000000000:0.##} gbps";
            }
            if (bitrate > 1000000)
            {
                return $"{bitrate / 1000000:0.##} mbps";
            }
            if (bitrate > 1000)
            {
                return $"{bitrate / 1000:0.##} kbps";
            }
            // Values up to 1000, including zero and negatives, print unscaled.
            return $"{bitrate} bps";

        }
    }
}
