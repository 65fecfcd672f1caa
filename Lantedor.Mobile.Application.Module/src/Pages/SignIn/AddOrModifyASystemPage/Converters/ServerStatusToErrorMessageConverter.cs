/*
 * Maps a server status to a localized error message for display, looking the text up by resource
 * id each time a conversion runs.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Resources;
using System;
using System.Globalization;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.Converters
{
    public sealed class ServerStatusToErrorMessageConverter : OneWayValueConverter
    {
        /// <summary>
        /// These keys are passed to ResourcesProvider.GetString, so changing either one changes
        /// which localized text is shown for that status.
        /// </summary>
        internal const string UntrustedServerErrorMessageResourceId = "STE_MESSAGE_INFO_SYSTEM_NOT_TRUSTED";
        internal const string UnreachableServerErrorMessageResourceId = "STE_MESSAGE_INFO_FAILED_COMMUNICATION_WITH_SYSTEM";

        /// <summary>
        /// The target type, parameter and culture are not used; the text comes from whatever
        /// ResourcesProvider.GetString returns for the key.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ServerStatus serverStatus)
            {
                // Only NotTrusted and Unreachable produce a message; every other status, and any
                // non-ServerStatus value, yields an empty string, so nothing is shown.
                return serverStatus switch
                {
                    ServerStatus.Untrusted => ResourcesProvider.GetString(UntrustedServerErrorMessageResourceId),
                    ServerStatus.Unreachable => ResourcesProvider.GetString(UnreachableServerErrorMessageResourceId),
                    _ => string.Empty
                };
            }

            return string.Empty;
        }
    }
}
