/*
 * Maps a busy flag to a button label: true shows the connecting text, and anything else, including
 * non-bool values, shows the connect-new-system text.
 */
namespace Lantedor.Mobile.Application.Pages.SignIn.SignInLandingPage.Converters;
using System;
using System.Globalization;

using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

public sealed class BooleanToButtonLabelConverter : OneWayValueConverter
{
	private readonly string _falseLabel;
	private readonly string _trueLabel;

	public BooleanToButtonLabelConverter()
	{
		// Both labels are looked up once per converter instance, not on each conversion.
		_falseLabel = ResourcesProvider.GetString("STE_LABEL_CONNECT_NEW_SYSTEM", false);
		_trueLabel = ResourcesProvider.GetString("STE_LABEL_CONNECTING", false);
	}

	 public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value is not bool isBusy || !isBusy) return _falseLabel;
		return _trueLabel;
	}
}
