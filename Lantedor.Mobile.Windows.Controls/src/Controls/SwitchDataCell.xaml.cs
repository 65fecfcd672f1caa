/*
 * A MAUI content view that exposes a toggle state, label text, text color, a command and a command
 * parameter as bindable properties. When IsToggled changes, the static change callback runs
 * Command with CommandParameters, so changes that come from a binding or from code also trigger
 * it.
 */
using System.Windows.Input;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public sealed partial class SwitchDataCell : ContentView
{
	/// <summary>
	/// Two-way by default, so a bound source receives toggles made in the cell. The default value
	/// is false.
	/// </summary>
	public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
		nameof(IsToggled),
		typeof(bool),
		typeof(SwitchDataCell),
		false,
		BindingMode.TwoWay,
		propertyChanged: IsToggledPropertyChanged);

	public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SwitchDataCell), string.Empty);

	public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SwitchDataCell), null);

	public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwitchDataCell), null);

	public static readonly BindableProperty CommandParametersProperty = BindableProperty.Create(nameof(CommandParameters), typeof(object), typeof(SwitchDataCell), null);

	public bool IsToggled
	{
		get => (bool)GetValue(IsToggledProperty);
		set => SetValue(IsToggledProperty, value);
	}

	public string Text
	{
		get => (string)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	public Color TextColor
	{
		get => (Color)GetValue(TextColorProperty);
		set => SetValue(TextColorProperty, value);
	}

	public ICommand Command
	{
		get => (ICommand)GetValue(CommandProperty);
		set => SetValue(CommandProperty, value);
	}

	public object CommandParameters
	{
		get => GetValue(CommandParametersProperty);
		set => SetValue(CommandParametersProperty, value);
	}

	public SwitchDataCell()
	{
		InitializeComponent();
	}

	private static void IsToggledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		// The callback is static and shared by every instance, so the cast recovers the cell whose
		// value changed.
		if (bindable is not SwitchDataCell dataCell)
		{
			return;
		}

		// Only CommandParameters is passed, not the new toggle value. CanExecute is not consulted,
		// and a null Command does nothing.
		dataCell.Command?.Execute(dataCell.CommandParameters);
	}
}
