/*
 * Turns an entity's running state into a localized online, offline or warning label, returning
 * null for anything else.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AutoVu.Converters
{
    public sealed class RunningStateToLabelConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts empty rather than null, so a value that isn't an IEntity passes the null
            // check, matches no case and ends in null.
            string runningState = string.Empty;

            if (value is IEntity entity)
            {
                runningState = entity.RunningState;
            }

            if (runningState != null)
            {
                switch (runningState)
                {
                    case "Running":
                        return ResourcesProvider.GetString("STR_ONLINE");
                    case "NotRunning":
                        return ResourcesProvider.GetString("STR_OFFLINE");
                    case "Warning":
                        return ResourcesProvider.GetString("STR_WARNING");
                }
            }


            // Also reached when the entity's RunningState is null or any unlisted string.
            return null;
        }
    }
}
