/*
 * Code-behind that only loads this view's XAML-declared layout onto the ExtendedContentView base.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using Lantedor.Mobile.Windows.Controls.Controls.Views;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.Views;

public partial class BreadcrumbEntity : ExtendedContentView
{
    public BreadcrumbEntity()
    {
        // Builds the paired XAML's controls; named elements stay null until this runs.
        InitializeComponent();
    }
}
