using System.Windows.Input;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.UI.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.Windows.Controls.Controls
{
    /// <summary>
    /// A cell that can be selected and display a checkbox.
    /// Use e.g. as view of Cell in ListView.
    /// </summary>
    public partial class SelectableDataCell : ContentView
    {
        /// <summary>
        /// The DependencyProperty to use when using bindings to the CheckBoxBackgroundColor.
        /// </summary>
        public static BindableProperty CheckBoxBackgroundColorProperty = BindableProperty.Create(
            nameof(CheckBoxBackgroundColor),
            typeof(Color),
            typeof(SelectableDataCell),
            Colors.Transparent,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the FontSize.
        /// </summary>
        public static BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize),
            typeof(double),
            typeof(SelectableDataCell),
            Device.GetNamedSize(NamedSize.Default, typeof(UI.Components.ExtendedLabel)),
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the IsMultiSelectable.
        /// </summary>
        public static BindableProperty IsMultiSelectableProperty = BindableProperty.Create(
            nameof(IsMultiSelectable),
            typeof(bool),
            typeof(SelectableDataCell),
            false,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the IsSelected.
        /// </summary>
        public static BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected),
            typeof(bool),
            typeof(SelectableDataCell),
            false,
            BindingMode.OneWay,
            propertyChanged: OnPropertyIsSelectedChanged);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the Text.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(SelectableDataCell),
            string.Empty,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the SecondaryText.
        /// </summary>
        public static BindableProperty SecondaryTextProperty = BindableProperty.Create(
            nameof(SecondaryText),
            typeof(string),
            typeof(SelectableDataCell),
            string.Empty,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the Icon.
        /// </summary>
        public static BindableProperty IconProperty = BindableProperty.Create(
            nameof(Icon),
            typeof(string),
            typeof(SelectableDataCell),
            string.Empty,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the IconSource.
        /// </summary>
        public static BindableProperty IconSourceProperty = BindableProperty.Create(
            nameof(IconSource),
            typeof(ImageSource),
            typeof(SelectableDataCell),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the IconColor.
        /// </summary>
        public static BindableProperty IconColorProperty = BindableProperty.Create(
            nameof(IconColor),
            typeof(Color),
            typeof(SelectableDataCell),
            Colors.White,
            BindingMode.OneWay);

        /// <summary>
        /// The DependencyProperty to use when using bindings to the TextColor.
        /// </summary>
        public static BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor),
            typeof(Color),
            typeof(SelectableDataCell),
            Colors.White,
            BindingMode.OneWay);

        /// <summary>
        /// An identifier of the command getting executed due to the user interaction.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
                BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SelectableDataCell), default(ICommand));

        /// <summary>
        /// An identifier of the parameter getting passed to the command when user interacts with the cell.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
                BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SelectableDataCell), default);

        /// <summary>
        /// Gets or sets the CheckBoxBackgroundColor.
        /// </summary>
        public Color CheckBoxBackgroundColor
        {
            // Any value set here is overwritten whenever IsSelected changes, so a binding to this
            // property lasts only until the next selection change.
            get => (Color)GetValue(CheckBoxBackgroundColorProperty);
            set => SetValue(CheckBoxBackgroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the FontSize.
        /// </summary>
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// Gets or sets the IsMultiSelectable.
        /// </summary>
        public bool IsMultiSelectable
        {
            // When true, the row shows a checkbox; when false, it hides the checkbox, shows the
            // trailing check mark for a selected row, and drops the main text's left margin.
            get => (bool)GetValue(IsMultiSelectableProperty);
            set => SetValue(IsMultiSelectableProperty, value);
        }

        /// <summary>
        /// Gets or sets the IsSelected.
        /// </summary>
        public bool IsSelected
        {
            // The cell never sets this itself: the checkbox is input-transparent, so a tap only
            // runs Command, and the handler must push the new state back through this property.
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public string Text
        {
            // Text longer than 30 characters switches the label to the Micro font size, and the
            // label wraps to at most two lines.
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Gets or sets the secondary text.
        /// </summary>
        public string SecondaryText
        {
            get => (string)GetValue(SecondaryTextProperty);
            set => SetValue(SecondaryTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public string Icon
        {
            // Drawn as a glyph in the GenFont font and hidden when null; it shares its column with
            // IconSource, so setting both draws one over the other.
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Gets or sets the icon source.
        /// </summary>
        public ImageSource IconSource
        {
            // Null hides the image; only this icon is downsampled to its 24-unit width.
            get => (ImageSource)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets the icon color.
        /// </summary>
        public Color IconColor
        {
            // Tints only the glyph icon; images from IconSource keep their own colors.
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the Text color.
        /// </summary>
        public Color TextColor
        {
            // Applies only to the main text; the secondary text always uses the
            // ForegroundColorSecondary resource.
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the Command.
        /// </summary>
        public ICommand Command
        {
            // Runs on a tap anywhere in the row, since the checkbox passes taps through, and
            // receives CommandParameter.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the CommandParameter.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableDataCell"/> class.
        /// </summary>
        public SelectableDataCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The callback is static and shared by every instance; the cast skips other bindable
        /// types, and the new value is read back through IsSelected rather than taken from the
        /// arguments.
        /// </summary>
        private static void OnPropertyIsSelectedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as SelectableDataCell)?.OnIsSelectedChanged();
        }

        private void OnIsSelectedChanged()
        {
            if (IsSelected)
            {
                // The accent is read once, when the selection changes, unlike the check mark that
                // follows the Accent resource; a theme change reaches an already selected cell
                // only after IsSelected toggles again.
                CheckBoxBackgroundColor = ThemeService.GetColor("Accent");
            }
            else
            {
                // Matches the property default, so a cell created unselected already looks right
                // before any change fires.
                CheckBoxBackgroundColor = Colors.Transparent;
            }
        }
    }
}
