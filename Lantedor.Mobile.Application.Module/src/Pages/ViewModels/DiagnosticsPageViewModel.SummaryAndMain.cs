/*
 * Shows device and tracer diagnostic key-value pairs on a summary page, filling the two bound
 * collections from TraceHelper each time the page appears and emptying them when it disappears;
 * the second view model, for the main diagnostics page, adds nothing to its base.
 */
using System.Collections.ObjectModel;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

public class DiagnosticsSummaryPageViewModel : PageViewModelBase
{
  public ObservableCollection<BindableKeyValuePair> DeviceDiagnosticInformation { get; } = new();
  public ObservableCollection<BindableKeyValuePair> TracerDiagnosticInformation { get; } = new();

  public DiagnosticsSummaryPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
  {
  }

  public override void OnDisappearing()
  {
    base.OnDisappearing();
    // Clearing here pairs with the refill in OnAppearing, so repeated visits show fresh values
    // instead of adding duplicates.
    DeviceDiagnosticInformation.Clear();
    TracerDiagnosticInformation.Clear();
  }

  public override void OnAppearing()
  {
    base.OnAppearing();

    // Device entries come from two sources in order, common device info first and then display
    // info, each converted to a bindable pair.
    TraceHelper.GetCommonDeviceInfo(true, true).Select(pair => new BindableKeyValuePair(pair.Key, pair.Value))
      .ForEach(DeviceDiagnosticInformation.Add);
    TraceHelper.GetDeviceDisplayInfo().Select(pair => new BindableKeyValuePair(pair.Key, pair.Value)).ForEach(DeviceDiagnosticInformation.Add);
    TraceHelper.GetAllTracerInfo().Select(pair => new BindableKeyValuePair(pair.Key, pair.Value)).ForEach(TracerDiagnosticInformation.Add);
  }
}

public class MainDiagnosticsPageViewModel : PageViewModelBase
{
  public MainDiagnosticsPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
  {
  }
}
