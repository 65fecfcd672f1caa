using Lantedor.Mobile.Core.Converter;
using System;

namespace Lantedor.Mobile.MissionControl.Converters
{
	/// <summary>
	/// Converter to convert text to upper text.
	/// </summary>
	/// <seealso cref="Lantedor.Mobile.Core.Converter.OneWayValueConverter" />
	public class TextToUpperConverter : OneWayValueConverter
	{
		#region Public Properties

		/// <summary>
		/// Return only first char in upper mode
		/// </summary>
		public bool IsFirstCharacterOnly
		{
			get;
			set;
		}

		#endregion Public Properties

		/// <summary>
		/// Converts the specified value.
		/// </summary>
		/// <param name="value">The value as <see cref="string"/> to be converted into upper case.</param>
		/// <param name="targetType">Not used.</param>
		/// <param name="parameter">Not used.</param>
		/// <param name="culture">Not used.</param>
		/// <returns>Upper case of <paramref name="value"/>; otherwise, null</returns>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is not string str)
				return null;

			// Whole-string upper casing uses the current culture, not the binding's culture.
			if (IsFirstCharacterOnly == false)
			{
				return str.ToUpper();
			}

			if (str.Length == 0)
				return str;

			// Only the first character changes; the rest keeps its case, e.g. "hELLO" becomes
			// "HELLO" only in its first letter: "HELLO" from "hELLO".
			return str[0].ToString().ToUpper() + str[1..];
		}
	}
}
