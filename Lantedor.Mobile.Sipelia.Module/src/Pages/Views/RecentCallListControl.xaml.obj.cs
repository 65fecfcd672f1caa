namespace Lantedor.Mobile.Sipelia.Pages.Views;

/// <summary>
/// Represents the RecentCallListControl with history of calls and its corresponding ViewModel
/// </summary>
public partial class RecentCallListControl :
    Lantedor.Mobile.UI.Components.ExtendedContentView
{
    /// <summary>
    /// Autowiring is off in XAML, so the host must set the BindingContext.
    /// </summary>
    public RecentCallListControl()
    {
        // Must run first so named elements and bindings exist.
        InitializeComponent();
    }
}
