/*
 * A MAUI widget view whose layout comes from its paired XAML, tagged with an attribute naming
 * AlarmInstanceWidgetViewModel as its view model.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.General.Components.Widgets.Views;

[AttachedViewModel(typeof(AlarmInstanceWidgetViewModel))]
[SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
public partial class AlarmInstanceWidget : Widget
{
    public AlarmInstanceWidget()
    {
        // Builds the controls declared in the XAML; without this call the widget shows no content.
        InitializeComponent();
    }
}
