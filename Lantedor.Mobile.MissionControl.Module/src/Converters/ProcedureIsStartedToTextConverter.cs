/*
 * Turns a procedure's started flag into a localized button label by looking up one of two resource
 * strings.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Linq;

namespace Lantedor.Mobile.MissionControl.Converters
{
	/// <summary>
	/// Returns start or continue text from procedure status type
	/// </summary>
	public class ProcedureIsStartedToTextConverter : OneWayValueConverter
	{
		/// <inheritdoc/>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only a boxed true selects continue; false, null or any non-bool falls back to start.
			return value is bool isStarted && isStarted
				? ResourcesProvider.GetString("STE_LABEL_CONTINUE_PROCEDURE")
				: ResourcesProvider.GetString("STE_LABEL_START_PROCEDURE");
		}
	}
}
