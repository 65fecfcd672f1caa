using CommunityToolkit.Diagnostics;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Pages.Views
{
    public partial class IncidentTriggerPage : ContentPage
    {
    }
}
