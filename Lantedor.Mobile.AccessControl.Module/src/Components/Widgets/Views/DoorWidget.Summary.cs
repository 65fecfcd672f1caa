using Lantedor.Mobile.AccessControl.Components.Widgets.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Extensions;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.AccessControl.Components.Widgets.Views;
/// <summary>
/// A widget displaying door lock status and control commands.
/// </summary>
public partial class DoorWidget : Widget
{
}
