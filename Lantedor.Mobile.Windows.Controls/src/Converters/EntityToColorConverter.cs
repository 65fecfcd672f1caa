/*
 * Colors an entity by its state using theme colors read once in the constructor, so an existing
 * instance does not pick up a later theme change. The input may be an IEntity or an EntityItem
 * wrapping one; anything else gets the default foreground color.
 */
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
        private readonly Color _errorColor;
        private readonly Color _warningColor;
        private readonly Color _defaultColor;
        private readonly Color _maintenanceColor;

        public EntityToColorConverter()
        {
            _errorColor = ThemeService.GetColor("ErrorColor");
            _warningColor = ThemeService.GetColor("WarningColor");
            _defaultColor = ThemeService.GetColor("ForegroundColor");
            _maintenanceColor = ThemeService.GetColor("MaintenanceColor");
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEntity entity = null;

            if (value is IEntity) entity = value as IEntity;
            else if (value is EntityItem) entity = ((EntityItem)value).Entity;

            if (entity is not null)
            {
                // Maintenance wins over running state, so an entity in maintenance that is also
                // NotRunning still gets the maintenance color.
                if (entity.Maintenance) return _maintenanceColor;

                // Only the exact strings "NotRunning" and "Warning" match; any other state falls
                // through to the default color.
                switch (entity.RunningState)
                {
                    case "NotRunning": return _errorColor;
                    case "Warning": return _warningColor;
                }
            }

            return _defaultColor;
        }
    }
}
