/*
 * Turns a bit rate or a byte count into short text with a unit, using decimal steps of 1000. The
 * unit is chosen from the absolute value, so a negative input keeps its sign, for example -1500
 * gives -1.5 kb/s.
 */
namespace Lantedor.Mobile.Client.Helper
{
    public class SizeFormatHelper
    {
        public static string FormatBitRate(double bitrate)
        {
            var result = string.Empty;

            var absValue = System.Math.Abs(bitrate);

            if (absValue < 1000)
            {
                // Below 1000 the value is only rounded to two decimals and printed with default
                // formatting, so 999.456 becomes 999.46 bit/s.
                bitrate = System.Math.Round(bitrate, 2);
                result = $"{bitrate} bit/s";
            }
            else if (absValue < 1e6)
            {
                bitrate /= 1000;
                bitrate = System.Math.Round(bitrate, 2);
                // Larger units round to two decimals first, then the 0.0 format keeps one decimal.
                // For example 1234567 becomes 1.234567, then 1.23, and prints as 1.2 mb/s. The
                // decimal separator follows the current culture.
                result = $"{bitrate:0.0} kb/s";
            }
            else if (absValue < 1e9)
            {
                bitrate /= 1e6;
                bitrate = System.Math.Round(bitrate, 2);
                result = $"{bitrate:0.0} mb/s";
            }
            else
            {
                bitrate /= 1e9;
                bitrate = System.Math.Round(bitrate, 2);
                // Every value from 1e9 upward stays in this last unit, so 5e12 prints as 5000.0
                // gb/s.
                result = $"{bitrate:0.0} gb/s";
            }

            return result;
        }

        public static string FormatSize(double size)
        {
            var result = string.Empty;

            double absValue = System.Math.Abs(size);

            // Uses the same thresholds and the same two-step rounding as FormatBitRate, but with
            // byte units.
            if (absValue < 1000)
            {
                size = System.Math.Round(size, 2);
                result = $"{size} bytes";
            }
            else if (absValue < 1e6)
            {
                size /= 1000;
                size = System.Math.Round(size, 2);
                result = $"{size:0.0} Kb";
            }
            else if (absValue < 1e9)
            {
                size /= 1e6;
                size = System.Math.Round(size, 2);
                result = $"{size:0.0} Mb";
            }
            else
            {
                size /= 1e9;
                size = System.Math.Round(size, 2);
                result = $"{size:0.0} Gb";
            }
            return result;
        }
    }
}
