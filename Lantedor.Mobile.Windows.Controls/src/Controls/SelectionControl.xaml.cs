/*
 * Extends the radio button with six color properties: checked and unchecked variants of
 * background, border and text color. Each getter returns its own value once that property has been
 * set on the control, and otherwise reads the matching base color. The property-changed override
 * keeps bindings in step with that fallback. When a base color changes, it raises change
 * notifications for the unset variants, whose getter results now follow it.
 */
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class SelectionControl : RadioButton
{
    public SelectionControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Registered with no default value, so IsSet stays false until something sets it, and the
    /// getter below falls back to BackgroundColor.
    /// </summary>
    public static readonly BindableProperty CheckedBackgroundColorProperty =
		BindableProperty.Create(
			nameof(CheckedBackgroundColor),
			typeof(Color),
			typeof(SelectionControl),
			propertyChanging: null
		);

	public Color CheckedBackgroundColor
	{
		get
		{
			// A value assigned through the setter takes priority; the base color only stands in
			// for a variant that was never assigned.
			if (!IsSet(CheckedBackgroundColorProperty))
			{
				return (Color)GetValue(BackgroundColorProperty);
			}

			return (Color)GetValue(CheckedBackgroundColorProperty);
		}
		set => SetValue(CheckedBackgroundColorProperty, value);
	}

	public static readonly BindableProperty CheckedBorderColorProperty =
		BindableProperty.Create(
			nameof(CheckedBorderColor),
			typeof(Color),
			typeof(SelectionControl),
			propertyChanging: null
		);

	public Color CheckedBorderColor
	{
		get
		{
			if (!IsSet(CheckedBorderColorProperty))
			{
				return (Color)GetValue(BorderColorProperty);
			}
			return (Color)GetValue(CheckedBorderColorProperty);
		}
		set => SetValue(CheckedBorderColorProperty, value);
	}

	public static readonly BindableProperty CheckedTextColorProperty =
		BindableProperty.Create(
			nameof(CheckedTextColor),
			typeof(Color),
			typeof(SelectionControl),
			propertyChanging: null
		);

	public Color CheckedTextColor
	{
		get
		{
			if (!IsSet(CheckedTextColorProperty))
			{
				return (Color)GetValue(TextColorProperty);
			}
			return (Color)GetValue(CheckedTextColorProperty);
		}
		set => SetValue(CheckedTextColorProperty, value);
	}

	public static readonly BindableProperty UncheckedBackgroundColorProperty =
		BindableProperty.Create(
			nameof(UncheckedBackgroundColor),
			typeof(Color),
			typeof(SelectionControl),
			propertyChanging: null
		);

	public Color UncheckedBackgroundColor
	{
		get
		{
			if (!IsSet(UncheckedBackgroundColorProperty))
			{
				return (Color)GetValue(BackgroundColorProperty);
			}

			return (Color)GetValue(UncheckedBackgroundColorProperty);
		}
		set => SetValue(UncheckedBackgroundColorProperty, value);
	}

	public static readonly BindableProperty UncheckedBorderColorProperty =
		BindableProperty.Create(
			nameof(UncheckedBorderColor),
			typeof(Color),
			typeof(SelectionControl),
			propertyChanging: null
		);

	public Color UncheckedBorderColor
	{
		get
		{
			if (!IsSet(UncheckedBorderColorProperty))
			{
				return (Color)GetValue(BorderColorProperty);
			}
			return (Color)GetValue(UncheckedBorderColorProperty);
		}
		set => SetValue(UncheckedBorderColorProperty, value);
	}

	public static readonly BindableProperty UncheckedTextColorProperty =
		BindableProperty.Create(
			nameof(UncheckedTextColor),
			typeof(Color),
			typeof(SelectionControl),
			propertyChanging: null
		);

	public Color UncheckedTextColor
	{
		get
		{
			if (!IsSet(UncheckedTextColorProperty))
			{
				return (Color)GetValue(TextColorProperty);
			}
			return (Color)GetValue(UncheckedTextColorProperty);
		}
		set => SetValue(UncheckedTextColorProperty, value);
	}

	protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		base.OnPropertyChanged(propertyName);
		// Only the three base color names are handled. The notifications raised below re-enter
		// this override with a variant name that matches no case, so the recursion stops after one
		// level.
		switch (propertyName)
		{
			// Example: BorderColor changes to red while UncheckedBorderColor was set to blue. Only
			// CheckedBorderColor is announced, since its getter now returns red and the unchecked
			// one still returns blue.
			case nameof(BorderColor):
				if (!IsSet(CheckedBorderColorProperty))
				{
					OnPropertyChanged(nameof(CheckedBorderColor));
				}
				if (!IsSet(UncheckedBorderColorProperty))
				{
					OnPropertyChanged(nameof(UncheckedBorderColor));
				}
				break;
			case nameof(TextColor):
				if (!IsSet(CheckedTextColorProperty))
				{
					OnPropertyChanged(nameof(CheckedTextColor));
				}
				if (!IsSet(UncheckedTextColorProperty))
				{
					OnPropertyChanged(nameof(UncheckedTextColor));
				}
				break;
			// Background changes follow the same rule. A set variant already raises its own
			// notification through SetValue, so only unset ones need one here.
			case nameof(BackgroundColor):
				if (!IsSet(CheckedBackgroundColorProperty))
				{
					OnPropertyChanged(nameof(CheckedBackgroundColor));
				}
				if (!IsSet(UncheckedBackgroundColorProperty))
				{
					OnPropertyChanged(nameof(UncheckedBackgroundColor));
				}
				break;
		}
	}
}
