using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.IntrusionDetection.ExtensionMethods;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Workspace.ProgressTasking;
using Microsoft.Extensions.Logging;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Mobile.IntrusionDetection.Worker.Messages;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Safe;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    [AttachedViewModel(typeof(IntrusionAreaWidgetViewModel))]
    public partial class IntrusionAreaWidget : Widget
    {
    }
}
