/*
 * Code-behind for a MAUI widget view tied to WebWidgetViewModel by its attribute; the constructor
 * only loads the layout defined in XAML.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.Web.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.General.Components.Widgets.Web.Views;

[AttachedViewModel(typeof(WebWidgetViewModel))]
public partial class WebWidget
{
    public WebWidget()
    {
        this.InitializeComponent();
    }
}
