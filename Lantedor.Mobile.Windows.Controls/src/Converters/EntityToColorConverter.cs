using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Globalization;
using Lantedor.Mobile.Windows.Controls.Data;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class EntityToColorConverter : OneWayValueConverter
    {
        private readonly Color s_errorColor;
        private readonly Color s_warningColor;
        private readonly Color s_defaultColor;
        private readonly Color s_maintenanceColor;

        public EntityToColorConverter()
        {
            s_errorColor = ThemeService.GetColor("ErrorColor");
            s_warningColor = ThemeService.GetColor("WarningColor");
            s_defaultColor = ThemeService.GetColor("ForegroundColor");
            s_maintenanceColor = ThemeService.GetColor("MaintenanceColor");
        }

        /// <summary>
        /// Accepts either an entity or an entity item wrapping one; anything else gets the default
        /// foreground colour.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEntity entity = null;

            if (value is IEntity) entity = value as IEntity;
            else if (value is EntityItem) entity = ((EntityItem)value).Entity;

            if (entity is not null)
            {
                // Maintenance takes precedence over the running state.
                if (entity.Maintenance) return s_maintenanceColor;

                // Only NotRunning and Warning states are coloured; any other state uses the
                // default colour.
                switch (entity.RunningState)
                {
                    case "NotRunning": return s_errorColor;
                    case "Warning": return s_warningColor;
                }
            }

            return s_defaultColor;
        }
    }
}
