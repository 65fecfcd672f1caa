/*
 * Provides the view model of a macro widget, whose command asks the server to run the macro.
 * SetManagedItem must run first. It resolves the macro from the base class's current entity or
 * from the managed item and sets the header. It enables the command only when a macro exists and
 * the user holds ExecuteMacrosPrivilege. RunMacroAsync judges success by the HTTP status of the
 * response and shows a short toast on success. It shows a long failure toast for any other status,
 * a missing response or an exception.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Components.Widgets.ViewModels;

/// <summary>
/// Widget of a macro: users who may run macros get a button that starts it on the server.
/// </summary>
[PrivilegeUsage(ExecuteMacrosPrivilege)]
public sealed class MacroWidgetViewModel : WidgetViewModel
{
    internal const string ExecuteMacrosPrivilege = "{7A9C1E35-2B4D-4F60-8E72-C1D3E5F70A24}";

    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IToastMessageService _toastService;
    private IMacroEntity _macro;
    private bool _canRunMacro;

    public MacroWidgetViewModel(IWorkspaceSecurityCenterClient scClient,
                                IPageDialogService pageDialogService,
                                IExternalModuleActionService<DrawerContext> externalModuleActionService,
                                IUserIdentityClaimsService userIdentityClaimsService,
                                IToastMessageService toastService,
                                ILogger<MacroWidgetViewModel> logger,
                                ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _userIdentityClaimsService = userIdentityClaimsService;
        _toastService = toastService;

        // The predicate depends only on CanRunMacro, which the command observes. Unlike the alarm
        // widget, no flag tracks a run in progress here.
        RunMacroCommand = commandBuilder
            .ThatObservesProperty(() => CanRunMacro)
            .ThatPreventsMultipleExecutions()
            .Build(RunMacroAsync, () => CanRunMacro);
        _commands.Add(RunMacroCommand);
    }

    public override bool SupportCustomAction => true;

    public IAsyncCommand RunMacroCommand { get; }

    public bool CanRunMacro
    {
        get => _canRunMacro;
        private set => SetProperty(ref _canRunMacro, value);
    }

    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);

        // Same order as the alarm widget: the base call fills CurrentEntity first, and
        // ExtractEntityAsync is the fallback when that entity is not a macro.
        _macro = CurrentEntity as IMacroEntity ?? await ExtractEntityAsync<IMacroEntity>(managedItem);
        Header = _macro?.Name ?? string.Empty;
        // False when there is no macro or no privilege; the privilege check is skipped when there
        // is no macro.
        CanRunMacro = _macro != null && _userIdentityClaimsService.HasPrivilege(ExecuteMacrosPrivilege);
    }

    /// <summary>
    /// Runs the macro; the toast tells whether it started.
    /// </summary>
    internal async Task RunMacroAsync()
    {
        // Guards a call made before SetManagedItem found a macro.
        if (_macro == null)
        {
            return;
        }

        try
        {
            var response = await _macro.ExecuteAsync();
            // Success is a status from 200 to 299. For example, 202 counts as started, while 404
            // or a null response falls through to the warning below.
            if (response != null && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300)
            {
                _toastService.DisplayShortToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_MACRO_STARTED"), _macro.Name));
                Logger.LogInformation("Started macro {MacroName} ({MacroId})", _macro.Name, _macro.Id);
                // Returning here skips the failure toast at the end.
                return;
            }

            // response?.StatusCode logs null when the server gave no response.
            Logger.LogWarning("Macro {MacroName} ({MacroId}) was not started ({StatusCode})", _macro.Name, _macro.Id, response?.StatusCode);
        }
        catch (Exception exception)
        {
            Logger.LogError(exception, "Macro {MacroName} ({MacroId}) could not be started", _macro.Name, _macro.Id);
        }

        // Reached after a non-success status and after an exception alike, so both show the same
        // long toast with the macro's name.
        _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_XFAILEDTOEXECUTE"), _macro.Name));
    }
}
