using Lantedor.Client;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PlateReadResult;

/// <summary>
/// Shows one plate read with its permit result and hotlist hits. The read's own commands (set by
/// the capture page) decide which actions are offered: accept, discard and edit while the edit
/// read workflow is on, otherwise a new read; a read from the history carries none.
/// </summary>
public sealed class PlateReadResultWidgetViewModel(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService, IExternalModuleActionService<DrawerContext> externalModuleActionService, ILogger<PlateReadResultWidgetViewModel> logger, ICommandBuilder commandBuilder, IFeatureFlagService featureFlagService) : WidgetViewModel(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
{
    private ParkingInfoModel? _parkingInfo;

    /// <summary>
    /// A read is no Security Center entity, so none is looked up for it.
    /// </summary>
    public override bool ShouldContainEntity => false;

    public ParkingInfoModel? ParkingInfo
    {
        get => _parkingInfo;
        private set => SetProperty(ref _parkingInfo, value);
    }

    public bool HasWorkflowActions => IsEditReadWorkflowEnabled && ParkingInfo?.AcceptReadCommand is not null;

    public bool HasNewReadAction => !IsEditReadWorkflowEnabled && ParkingInfo?.NewReadCommand is not null;

    public bool IsReadEdited => ParkingInfo?.ReadInfo.EditedFields.Count > 0;

    private bool IsEditReadWorkflowEnabled => featureFlagService.IsFlagEnabled(FeatureFlags.EditReadWorkflow);

    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);

        ParkingInfo = managedItem as ParkingInfoModel;
        Header = ParkingInfo?.ReadInfo.PlateNumber;
        RaisePropertyChanged(nameof(HasWorkflowActions));
        RaisePropertyChanged(nameof(HasNewReadAction));
        RaisePropertyChanged(nameof(IsReadEdited));
    }
}
