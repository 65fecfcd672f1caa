/*
 * Builds a FormattedString from a localized template, turning each {n} placeholder into a bold
 * span filled from the bound values.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Convert string message and list of string into a formatted string
/// </summary>
public class TextToBoldFormattedString : IMultiValueConverter
{
	#region Public Methods

	/// <inheritdoc/>
	public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Any null or empty bound value yields null rather than a partial message.
		if (parameter is not string messageFormat || !values.Any() || values.Any(v => v is null || v is string p && string.IsNullOrEmpty(p)))
			return null;

		if (string.IsNullOrEmpty(messageFormat))
			return null;

		var source = ResourcesProvider.GetString(messageFormat);

		// The capturing group keeps placeholders, e.g. "Sent {0} to {1}" splits into "Sent ",
		// "{0}", " to ", "{1}" plus a trailing empty piece skipped below.
		var split = Regex.Split(source, "({\\d})");
		var result = new FormattedString();
		var messageParameterIndex = 0;

		foreach (var value in split)
		{
			if (string.IsNullOrEmpty(value))
			{
				continue;
			}
			else if (Regex.IsMatch(value, "{\\d}"))
			{
				// Values are taken in order, not by the placeholder digit.
				var messageParameter = values[messageParameterIndex]?.ToString() ?? string.Empty;

				try
				{
					// A value that works as a resource key is localized; if lookup throws, the raw
					// text is kept.
					messageParameter = ResourcesProvider.GetString(messageParameter);
				}
				catch
				{
				}

				result.Spans.Add(new Span
				{
					Text = messageParameter,
					FontAttributes = FontAttributes.Bold
				});

				messageParameterIndex++;
			}
			else
			{
				result.Spans.Add(new Span
				{
					Text = value
				});
			}
		}

		return result;
	}

	/// <inheritdoc/>
	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}

	#endregion Public Methods
}
