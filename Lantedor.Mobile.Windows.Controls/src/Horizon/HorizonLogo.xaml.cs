/*
 * Defines a FlexLayout-based logo control whose XAML markup is loaded in the constructor and which
 * exposes two bindable settings.
 */
namespace Lantedor.Mobile.Windows.Controls.Horizon;

public sealed partial class HorizonLogo : FlexLayout
{
    /// <summary>
    /// The default is true until the value is bound or set.
    /// </summary>
    private static readonly BindableProperty IsOperationVisibleProperty =
        BindableProperty.Create(nameof(IsOperationVisible), typeof(bool), typeof(HorizonLogo), true);

    /// <summary>
    /// The default size is 40 when nothing is bound.
    /// </summary>
    private static readonly BindableProperty LogoSizeProperty =
        BindableProperty.Create(nameof(LogoSize), typeof(int), typeof(HorizonLogo), 40);

    public bool IsOperationVisible
    {
        get => (bool)GetValue(IsOperationVisibleProperty);
        set => SetValue(IsOperationVisibleProperty, value);
    }

    public int LogoSize
    {
        get => (int)GetValue(LogoSizeProperty);
        set => SetValue(LogoSizeProperty, value);
    }

    public HorizonLogo()
    {
        // Builds the child elements declared in the XAML markup.
        InitializeComponent();
    }
}
