/*
 * GenEntry with two bindable colors, named for the cursor and the line. This class only stores
 * them, and nothing shown here reads them.
 */
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components;

public class LineEntry : GenEntry
{
	public static readonly BindableProperty CursorColorProperty =
		BindableProperty.Create(
			propertyName: nameof(CursorColor),
			returnType: typeof(Color),
			declaringType: typeof(LineEntry),
			defaultValue: Color.FromArgb("#00AEEF"),
			defaultBindingMode: BindingMode.OneWay);

	/// <summary>
	/// The default is white with alpha 25 of 255, roughly 10% opaque.
	/// </summary>
	public static readonly BindableProperty LineColorProperty =
		BindableProperty.Create(
			propertyName: nameof(LineColor),
			returnType: typeof(Color),
			declaringType: typeof(LineEntry),
			defaultValue: Color.FromRgba(255, 255, 255, 25),
			defaultBindingMode: BindingMode.OneWay);

	public Color CursorColor
	{
		get
		{
			return (Color)GetValue(CursorColorProperty);
		}
		set
		{
			SetValue(CursorColorProperty, value);
		}
	}

	public Color LineColor
	{
		get
		{
			return (Color) GetValue(LineColorProperty);
		}
		set
		{
			SetValue(LineColorProperty, value);
		}
	}

	public LineEntry()
	{

	}
}
