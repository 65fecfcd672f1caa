using System;
using System.Collections.Generic;
using System.Text;

namespace Lantedor.Resources
{
    public static class LanguageHelper
    {
        /// <summary>
        /// This method formats a file size with a corresponding suffix of the size
        /// </summary>
        /// <param name="size">The size of the file</param>
        /// <returns>A string that indicates the size of a file</returns>
        public static string FormatFileSize(double size)
        {
            string retstr = string.Empty;
            // Thresholds are tested on the absolute value so negative sizes pick the same unit as
            // positive ones and keep their sign in the output.
            double sizeAbs = Math.Abs(size);
            try
            {
                if (sizeAbs < 1024) //File is smaller than 1 Kilobyte
                {
                    size = Math.Round(size, 2);
                    // Only an exact size of 1 gets the singular; 0, 0.5 and 2 all read as bytes.
                    if (sizeAbs == 1)
                        retstr = size + " byte";
                    else
                        retstr = size + " bytes";
                }
                else
                {
                    if (sizeAbs < 1048576) //File is smaller than 1 Megabyte
                    {
                        //convert to Kilobyte
                        size = (size / 1024);
                        //round to nearest 0.00
                        size = Math.Round(size, 2);
                        //format to string
                        retstr = string.Format("{0:0.0} Kb", size);
                    }
                    else
                    {
                        if (sizeAbs < 1073741824) //File is smaller than 1 Gigabyte
                        {
                            //convert to Megabyte
                            size = (size / 1048576);
                            //round to nearest 0.00
                            size = Math.Round(size, 2);
                            //format to string
                            retstr = string.Format("{0:0.0} Mb", size);
                        }
                        else
                        {
                            // Anything at or above 1024^4 stays in terabytes, so very large sizes
                            // print as large Tb numbers instead of moving to a bigger unit.
                            if (sizeAbs < 1099511627776) //File is smaller than 1 Terabyte
                            {
                                //convert to Gigabyte
                                size = (size / 1073741824);
                                //round to nearest 0.00
                                size = Math.Round(size, 2);
                                //format to string
                                retstr = string.Format("{0:0.0} Gb", size);
                            }
                            else //File is equal to or larger than 1 Terabyte
                            {
                                //convert to Terabyte
                                size = (size / 1099511627776);
                                //round to nearest 0.00
                                size = Math.Round(size, 2);
                                //format to string
                                retstr = string.Format("{0:0.0} Tb", size);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // An empty string is returned only if formatting throws; every ordinary input gets a
            // unit.
            return retstr;
        }

        /// <summary>
        /// This method formats a bitrate with a corresponding suffix of the bitrate
        /// </summary>
        /// <param name="bitrate">The bitrate</param>
        public static string FormatBitRate(double bitrate)
        {
            string retstr = string.Empty;
            // Unlike file sizes, bitrates use decimal steps of 1000, so 1500 prints as "1.5 kbps".
            double sizeAbs = Math.Abs(bitrate);
            try
            {
                if (sizeAbs < 1000) //Bitrate is lower than 1 kbps
                {
                    bitrate = Math.Round(bitrate, 2);
                    // Below 1000 the value keeps up to two decimals with no fixed format, e.g.
                    // 12.345 prints as "12.35 bps" (digits depend on the current culture).
                    retstr = string.Format("{0} bps", bitrate);
                }
                else
                {
                    if (sizeAbs < 1000000) //Bitrate is lower than 1 Mbps
                    {
                        //convert to kbps
                        bitrate = (bitrate / 1000);
                        //round to nearest 0.00
                        bitrate = Math.Round(bitrate, 2);
                        //format to string
                        retstr = String.Format("{0:0.0} kbps", bitrate);
                    }
                    else
                    {
                        if (sizeAbs < 1000000000) //Bitrate is lower than 1 Gbps
                        {
                            //convert to Mbps
                            bitrate = (bitrate / 1000000);
                            //round to nearest 0.00
                            bitrate = Math.Round(bitrate, 2);
                            //format to string
                            retstr = String.Format("{0:0.0} mbps", bitrate);
                        }
                        else
                        {
                            //Bitrate is equal to or higher than 1 Gbps
                            {
                                //convert to Gbps
                                bitrate = (bitrate / 1000000000);
                                //round to nearest 0.00
                                bitrate = Math.Round(bitrate, 2);
                                //format to string
                                retstr = String.Format("{0:0.0} gbps", bitrate);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return retstr;
        }

        /// <summary>
        /// Format time span without specifying any format
        /// </summary>
        public static string FormatTimeSpan(TimeSpan timeSpan, int precision = int.MaxValue, bool useAbrev = true)
        {
            // With auto-detection only units whose component is above zero are listed, so a zero
            // TimeSpan yields an empty string.
            return FormatTimeSpan(timeSpan, false, false, false, false, precision, useAbrev, true);
        }

        /// <summary>
        /// Format time span with specifying the format 
        /// </summary>
        private static string FormatTimeSpan(TimeSpan timeSpan, bool days, bool hours, bool minutes, bool seconds, int precision, bool useAbbrev, bool autoDetermineUnits)
        {
            List<string> larges = new();
            // Days, Hours, Minutes and Seconds are components, not totals: 90 minutes yields "1 hr
            // 30 min.".
            if (days || (autoDetermineUnits && timeSpan.Days > 0))
            {
                larges.Add($"{timeSpan.Days} {(useAbbrev ? "d" : "day(s)")}");
            }

            if (hours || (autoDetermineUnits && timeSpan.Hours > 0))
            {
                larges.Add($"{timeSpan.Hours} {(useAbbrev ? "hr" : "hour(s)")}");
            }

            if (minutes || (autoDetermineUnits && timeSpan.Minutes > 0))
            {
                larges.Add($"{timeSpan.Minutes} {(useAbbrev ? "min." : "minute(s)")}");
            }

            if (seconds || (autoDetermineUnits && (timeSpan.Seconds > 0 || (larges.Count == 0 && timeSpan.Milliseconds > 0))))
            {
                //if there are no seconds but there are milliseconds, show 1
                if (timeSpan.Seconds == 0 && timeSpan.Milliseconds > 0)
                {
                    // Sub-second remainders are shown as one second so a span like 250 ms does not
                    // format as empty.
                    larges.Add($"{1} {(useAbbrev ? "sec." : "second(s)")}");
                }
                else
                {
                    larges.Add($"{timeSpan.Seconds} {(useAbbrev ? "sec." : "second(s)")}");
                }
            }

            StringBuilder sb = new StringBuilder(15);
            // precision keeps only the first N largest units: 1 d 2 hr 3 min. with precision 2
            // gives "1 d 2 hr".
            for (int i = 0; i < larges.Count && i < precision; i++)
            {
                sb = sb.AppendFormat("{0} ", larges[i]);
            }

            if (sb.Length > 0)
            {
                // Drops the trailing space added after the last unit.
                sb = sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }
    }
}
