using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.MissionControl.Models;
using System;

namespace Lantedor.Mobile.MissionControl.Converters
{
	/// <summary>
	/// Converter to check/convert value between <see cref="Enum"/> and Boolean
	/// </summary>
	public class LocationChoiceToBooleanConverter : OneWayValueConverter
	{
		/// <inheritdoc/>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// True only when both value and parameter are enums and equal, so a null value or a
			// non-enum parameter gives false rather than throwing.
			return parameter is Enum paramEnumValue && value is Enum enumValue && enumValue.Equals(paramEnumValue);
		}
	}
}
