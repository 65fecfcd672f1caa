/*
 * Code-behind for the user widget view: the attribute pairs it with UserWidgetViewModel, and the
 * constructor loads the XAML layout.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

using Lantedor.Mobile.General.Components.Widgets.User.ViewModels;
using Lantedor.Workspace.Attributes;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.General.Components.Widgets.User.Views
{
    [AttachedViewModel(typeof(UserWidgetViewModel))]
    public partial class UserWidget : Widget
    {
        public UserWidget()
        {
            InitializeComponent();
        }
    }
}
