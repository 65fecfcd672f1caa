using Lantedor.Mobile.Correlation.Components.Widgets;
using Lantedor.Mobile.Correlation.Controls.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Correlation.Controls.Views;

/// <summary>
/// This is a user control that host a DatumViewerViewModel and a DataTemplateSelector that is responsible for
/// selecting the template of each field value.
/// </summary>
public partial class DatumViewer : ExtendedContentView
{
    /// <summary>
    /// Default ctor
    /// </summary>
    public DatumViewer()
    {
        // Autowiring is off in XAML, so the host must set a DatumViewerViewModel as
        // BindingContext; field commands resolve through that ancestor.
        this.InitializeComponent();
    }
}
