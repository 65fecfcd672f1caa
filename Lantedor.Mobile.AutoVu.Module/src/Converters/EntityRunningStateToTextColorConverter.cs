/*
 * Picks a theme text color for an entity. It accepts an IEntity or an EntityItem wrapping one, and
 * maps the running states "Running", "NotRunning" and "Warning" to the success, error and warning
 * colors.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AutoVu.Converters
{
    public sealed class EntityRunningStateToTextColorConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEntity entity = null;
            if (value is IEntity)
            {
                entity = value as IEntity;
            }
            else if (value is EntityItem)
            {
                entity = (value as EntityItem).Entity;
            }


            if (entity != null)
            {
                // Maintenance wins over the running state, so a running entity under maintenance
                // still gets MaintenanceColor.
                if (entity.Maintenance)
                {
                    return ThemeService.GetColor("MaintenanceColor");
                }
                switch (entity.RunningState)
                {
                    case "Running":
                        return ThemeService.GetColor("SuccessColor");
                    case "NotRunning":
                        return ThemeService.GetColor("ErrorColor");
                    case "Warning":
                        return ThemeService.GetColor("WarningColor");
                }
            }


            // Reached for null or unrelated values, for an EntityItem without an entity, and for
            // any other running state string.
            return  ThemeService.GetColor("ForegroundColor");
        }
    }
}
