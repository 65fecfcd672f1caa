/*
 * Maps a RunningState to one of five colours that are set as properties, usually from markup.
 * Anything that is not a RunningState, or an unlisted state, gets UnknownColor.
 */
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Interfaces.Enums;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class RunningStateToColorConverter : OneWayValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values of other types both take this branch, so the unknown colour also
            // covers a missing binding.
            if (value is not RunningState state)
            {
                return UnknownColor;
            }

            return state switch
            {
                RunningState.Running => RunningColor,
                RunningState.Warning => WarningColor,
                RunningState.NotRunning => NotRunningColor,
                RunningState.Maintenance => MaintenanceColor,
                _ => UnknownColor,
            };
        }

        /// <summary>
        /// Each colour starts as a default-constructed Color until markup or code assigns one.
        /// </summary>
        public Color RunningColor { get; set; } = new Color();
        public Color WarningColor { get; set; } = new Color();
        /// <summary>
        /// Declared as object, so whatever is assigned here is returned unchanged for the
        /// NotRunning state.
        /// </summary>
        public object NotRunningColor { get; set; } = new Color();
        public Color MaintenanceColor { get; set; } = new Color();
        public Color UnknownColor { get; set; } = new Color();
    }
}
