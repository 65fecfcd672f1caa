using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Core.Mvvm;
using Microsoft.Extensions.Logging;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    public partial class IntrusionAreaWidget : Widget
    {
    }
}
