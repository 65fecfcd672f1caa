namespace Lantedor.Mobile.Sipelia.Controls.Keypads;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Sipelia.Converters;
using Sipelia.Data.Domain;

/// <summary>
/// Keypad button showing the primary key and the secondary keys above or below it.
/// </summary>

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class KeypadButton : ContentView
{
    #region Bindable Properties
    /// <summary>
    /// Primary key binding that shows up in the main keypad button.
    /// </summary>
    public static readonly BindableProperty PrimaryKeyProperty =
        BindableProperty.Create(nameof(PrimaryKey), typeof(string), typeof(KeypadButton), null, BindingMode.OneWay);

    /// <summary>
    /// Secondary keys binding.
    /// </summary>
    public static readonly BindableProperty SecondaryKeysProperty =
        BindableProperty.Create(nameof(SecondaryKeys), typeof(string), typeof(KeypadButton), null, BindingMode.OneWay);

    /// <summary>
    /// Secondary keys position binding enumereration.
    /// </summary>
    public static readonly BindableProperty SecondaryKeysPositionProperty =
        BindableProperty.Create(nameof(SecondaryKeysPosition), typeof(VerticalPosition), typeof(KeypadButton), VerticalPosition.Top, BindingMode.OneWay);

    /// <summary>
    /// Command binding
    /// </summary>
    public static readonly BindableProperty MainCommandProperty =
        BindableProperty.Create(nameof(MainCommand), typeof(System.Windows.Input.ICommand), typeof(KeypadButton), null, BindingMode.OneWay);

    /// <summary>
    /// Visibility binding for the Secondary keys
    /// </summary>
    public static readonly BindableProperty IsSecondaryKeysVisibleProperty =
        BindableProperty.Create(nameof(IsSecondaryKeysVisible), typeof(bool), typeof(KeypadButton), false, BindingMode.OneWay);
    #endregion

    #region CLR Properties
    /// <summary>
    /// Primary key CLR property.
    /// </summary>
    public string PrimaryKey
    {
        // Defaults to null, which is then also passed as the command parameter.
        get => (string)GetValue(PrimaryKeyProperty);
        set => SetValue(PrimaryKeyProperty, value);
    }

    /// <summary>
    /// Secondary keys CLR property.
    /// </summary>
    public string SecondaryKeys
    {
        get => (string)GetValue(SecondaryKeysProperty);
        set => SetValue(SecondaryKeysProperty, value);
    }

    /// <summary>
    /// Secondary keys position CLR property.
    /// </summary>
    public VerticalPosition SecondaryKeysPosition
    {
        // Defaults to Top. The converter turns this into the flex Direction, and because the
        // secondary label follows the primary one, that direction decides which side it lands on.
        get => (VerticalPosition)GetValue(SecondaryKeysPositionProperty);
        set => SetValue(SecondaryKeysPositionProperty, value);
    }

    /// <summary>
    /// Is Secondary Keys Visible CLR property.
    /// </summary>
    public bool IsSecondaryKeysVisible
    {
        // Defaults to false, so secondary keys stay hidden unless this is set.
        get => (bool)GetValue(IsSecondaryKeysVisibleProperty);
        set => SetValue(IsSecondaryKeysVisibleProperty, value);
    }

    /// <summary>
    /// Main Primary Command property.
    /// </summary>
    public System.Windows.Input.ICommand MainCommand
    {
        // Run by the covering Button with PrimaryKey as its parameter; when null, taps do nothing.
        get => (System.Windows.Input.ICommand)GetValue(MainCommandProperty);
        set => SetValue(MainCommandProperty, value);
    }
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public KeypadButton()
    {
        // Builds the XAML tree, whose bindings read these properties through the ctl reference.
        // The transparent Button is last in the grid, so it covers both labels and takes every
        // tap.
        this.InitializeComponent();
    }
}
