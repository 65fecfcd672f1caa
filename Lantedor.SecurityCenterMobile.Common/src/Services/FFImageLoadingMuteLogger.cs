using FFImageLoading.Helpers;
using System;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    /// <summary>
    /// Every method is empty, so nothing FFImageLoading logs through this logger is written
    /// anywhere, errors included.
    /// </summary>
    public sealed class FFImageLoadingMuteLogger : IMiniLogger
    {
        public void Debug(string message)
        {
            // Mute debug logging since ImageLoader is only used for decoding image without streaming it.
            //
            // Service is registered as a singleton to override the default IMiniLogger logger.
        }

        public void Error(string errorMessage)
        {
        }

        public void Error(string errorMessage, Exception ex)
        {
        }
    }
}
