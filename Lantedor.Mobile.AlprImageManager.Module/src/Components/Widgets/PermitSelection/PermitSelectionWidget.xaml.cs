using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PermitSelection;

using Core.Mvvm;
using Data.Models;
using Windows.Controls.Widgets.Views;

/// <summary>
/// Widget listing the parking permits, grouped, from which one can be selected.
/// </summary>
[AttachedViewModel(typeof(PermitSelectionWidgetViewModel))]
public partial class PermitSelectionWidget : Widget
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PermitSelectionWidget" /> class.
    /// </summary>
    public PermitSelectionWidget()
    {
        // Loads the XAML, which sets the group heading and permit row templates; without it the
        // widget shows no grouped permit list.
        InitializeComponent();
    }
}
