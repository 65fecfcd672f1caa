/*
 * Code-behind for a checkbox drawn as a Border, whose content is built from XAML by
 * InitializeComponent. It exposes bindable background color, checkmark icon size, checked and
 * partly checked states, and an optional tap command with its argument. A tap either hands control
 * to the command or toggles IsChecked itself.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components
{
	public partial class GenCheckBox : Border
	{
		public bool IsDestroyed { get; }

		public static BindableProperty CheckBoxBackgroundColorProperty = BindableProperty.Create(
			propertyName: nameof(CheckBoxBackgroundColor),
			returnType: typeof(Color),
			declaringType: typeof(GenCheckBox),
			defaultValue: Colors.Transparent,
			defaultBindingMode: BindingMode.TwoWay);

		public Color CheckBoxBackgroundColor
		{
			get => (Color)GetValue(CheckBoxBackgroundColorProperty);
			set => SetValue(CheckBoxBackgroundColorProperty, value);
		}

        /// <summary>
        /// The icon size defaults to 16 and is an int, so fractional sizes cannot be stored.
        /// </summary>
        public static BindableProperty CheckmarkIconSizeProperty = BindableProperty.Create(
            propertyName: nameof(CheckmarkIconSize),
            returnType: typeof(int),
            declaringType: typeof(GenCheckBox),
            defaultValue: 16,
            defaultBindingMode: BindingMode.TwoWay);

		public int CheckmarkIconSize
        {
			get => (int)GetValue(CheckmarkIconSizeProperty);
			set => SetValue(CheckmarkIconSizeProperty, value);
		}

		/// <summary>
		/// TwoWay by default, so a toggle made by a tap is written back to a bound source.
		/// </summary>
		public static BindableProperty IsCheckedProperty = BindableProperty.Create(
			propertyName: nameof(IsChecked),
			returnType: typeof(bool),
			declaringType: typeof(GenCheckBox),
			defaultValue: false,
			defaultBindingMode: BindingMode.TwoWay);

		public bool IsChecked
		{
			get => (bool)GetValue(IsCheckedProperty);
			set => SetValue(IsCheckedProperty, value);
		}

        /// <summary>
        /// Kept separately from IsChecked. Nothing here keeps the two exclusive, so both can be
        /// true at once.
        /// </summary>
        public static BindableProperty IsPartialCheckedProperty = BindableProperty.Create(
            propertyName: nameof(IsPartialChecked),
            returnType: typeof(bool),
            declaringType: typeof(GenCheckBox),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

		public bool IsPartialChecked
        {
			get => (bool)GetValue(IsPartialCheckedProperty);
			set => SetValue(IsPartialCheckedProperty, value);
		}

		public static BindableProperty OnTappedCommandProperty = BindableProperty.Create(
			propertyName: nameof(OnTappedCommand),
			returnType: typeof(ICommand),
			declaringType: typeof(GenCheckBox),
			defaultValue: null,
			defaultBindingMode: BindingMode.TwoWay);

		public ICommand OnTappedCommand
		{
			get => (ICommand)GetValue(OnTappedCommandProperty);
			set => SetValue(OnTappedCommandProperty, value);
		}

        public static BindableProperty OnTappedCommandArgumentProperty = BindableProperty.Create(
            propertyName: nameof(OnTappedCommandArgument),
            returnType: typeof(object),
            declaringType: typeof(GenCheckBox),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

		public object OnTappedCommandArgument
        {
			get => GetValue(OnTappedCommandArgumentProperty);
			set => SetValue(OnTappedCommandArgumentProperty, value);
		}

		/// <summary>
		/// InitializeComponent builds the XAML content and must run before that content is used.
		/// </summary>
		public GenCheckBox()
		{
			InitializeComponent();
		}

		private void OnTapped(object sender, TappedEventArgs e)
        {
			// A set command fully replaces the toggle: IsChecked is left alone and CanExecute is
			// not checked, so the command must update IsChecked itself.
			if (OnTappedCommand != null)
            {
				OnTappedCommand.Execute(OnTappedCommandArgument);
            }
            else
            {
				// Without a command, each tap flips the state, for example from false to true.
				IsChecked = !IsChecked;
			}
		}
	}
}
