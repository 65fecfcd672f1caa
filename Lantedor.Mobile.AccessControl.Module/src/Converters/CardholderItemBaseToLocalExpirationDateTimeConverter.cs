/*
 * Builds a cardholder's expiration text from four bound values, in this order: expiration mode
 * name, access status name, UTC expiration time and a day count. Modes that expire relative to use
 * fill a localized template with the day count. A non-expiring mode gives the never label unless
 * the cardholder has already expired. Every other case falls through to the expiration time shown
 * in local time. If any value has the wrong type the result is an empty string, and ConvertBack
 * always throws.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using System;
using System.Globalization;

namespace Lantedor.Mobile.AccessControl.Converters
{
    public sealed class CardholderItemBaseToLocalExpirationDateTimeConverter : IMultiValueConverter
    {
        private const string DateFormatRegionalSettings = "MMMM d, yyyy";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is string expirationActivationMode &&
                values[1] is string accessStatus &&
                values[2] is DateTime expirationDateTimeUtc &&
                values[3] is int expirationNumberOfDays)
            {
                switch (expirationActivationMode)
                {
                    case nameof(ExpirationMode.DontExpire):
                        // An expired cardholder whose mode is DontExpire breaks out of the switch,
                        // so the stored expiration time is shown instead of the never label.
                        if (accessStatus != nameof(AccessStatus.Expired))
                        {
                            return ResourcesProvider.GetString("STE_LABEL_NEVER");
                        }

                        break;

                    case nameof(ExpirationMode.WhenNotUsed):
                        return string.Format(ResourcesProvider.GetString("STE_LABEL_WHEN_NOT_USED"), expirationNumberOfDays);

                    case nameof(ExpirationMode.ExpiredAfterActivation):
                        return string.Format(ResourcesProvider.GetString("STE_LABEL_AFTER_FIRST_USE"), expirationNumberOfDays);
                }

                // The converter parameter replaces the format only when it is a non-empty string;
                // the default spells out the month, then gives an unpadded day and a four-digit
                // year.
                string format = parameter is string localParameter && !string.IsNullOrEmpty(localParameter) ? localParameter : DateFormatRegionalSettings;
                // ToLocalTime treats a time of unspecified kind as UTC, and ToString formats with
                // the current culture rather than the culture argument.
                return expirationDateTimeUtc.ToLocalTime().ToString(format);
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
