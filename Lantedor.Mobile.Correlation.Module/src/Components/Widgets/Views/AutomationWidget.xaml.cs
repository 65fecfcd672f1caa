/*
 * Code-behind for a widget view that, after building its XAML, tints its header icon with a colour
 * from the theme service.
 */
using CommunityToolkit.Maui.Behaviors;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Correlation.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.Correlation.Components.Widgets.Views;

[AttachedViewModel(typeof(AutomationWidgetViewModel))]
public partial class AutomationWidget : Widget
{
    public AutomationWidget()
    {
        InitializeComponent();

        // This must follow InitializeComponent, which creates _headerIconImage; the colour is read
        // once, here in the constructor.
        _headerIconImage.Behaviors.Add(new IconTintColorBehavior
        {
            TintColor = ThemeService.GetColor("WidgetIconTintColor")
        });
    }
}
