using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.Converters
{
    /// <summary>
    /// Determines what is the task of the watermark on the camera based on certain rules
    /// </summary>
    public class CameraWatermarkVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Based on different factors,it determines if the watermark should be visible or not
        /// </summary>
        /// <param name="values">the factors that affect the watermark</param>
        /// <returns>if the watermark should be enabled or not</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs exactly three booleans in the order live, offline playback, live watermark;
            // any other shape hides the watermark.
            if (values != null && values.Length == 3 && values[0] is bool && values[1] is bool && values[2] is bool)
            {
                bool isLive = (bool)values[0];
                bool canPlaybackOffline = (bool)values[1];
                bool watermarkLiveEnabled = (bool)values[2];

                // In live mode the live watermark flag alone decides, whatever the offline
                // playback flag says.
                if(isLive && watermarkLiveEnabled)
                    return true;

                // Outside live mode only the offline playback flag decides.
                if(!isLive && canPlaybackOffline)
                    return true;
            }

            //otherwise, it cannot show the watermark
            return false;
        }

        /// <summary>
        /// One-way only; the binding gets null back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
