/*
 * Provides the side menu entry for hot actions. Module actions arrive through the hot actions
 * service's event and are kept without duplicates in a locked list. The user's own hot actions are
 * read from Security Center on each run. ExecuteAsync joins both sources into one list of named
 * runners, shows the names in an action sheet, runs the one picked and reports success or failure
 * in a toast. Dispose unsubscribes from the service event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.ExternalActions;

/// <summary>
/// Side menu entry listing the hot actions: those the user has in Security Center, run by the
/// server, and those the loaded modules offer. The one picked is run.
/// </summary>
internal sealed class HotActionsExternalAction : ExternalModuleActionBase<SideMenuContext>
{
    /// <summary>
    /// Id the side menu orders its entries by.
    /// </summary>
    internal static readonly Guid ActionId = new("6968e3d7-34ab-47d7-a3c5-1f4bb0721ad9");

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IPageDialogService _pageDialogService;
    private readonly IToastMessageService _toastService;
    private readonly IExternalModuleActionService<HotActionsContext> _hotActionsService;
    private readonly ILogger<HotActionsExternalAction> _logger;
    /// <summary>
    /// Shared by the event handler and ExecuteAsync, which both lock on it.
    /// </summary>
    private readonly List<IExternalModuleAction<HotActionsContext>> _moduleActions = new();

    public HotActionsExternalAction(IWorkspaceSecurityCenterClient scClient,
                                    IUserIdentityClaimsService userIdentityClaimsService,
                                    IPageDialogService pageDialogService,
                                    IToastMessageService toastService,
                                    IExternalModuleActionService<HotActionsContext> hotActionsService,
                                    ILogger<HotActionsExternalAction> logger,
                                    ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        _scClient = scClient;
        _userIdentityClaimsService = userIdentityClaimsService;
        _pageDialogService = pageDialogService;
        _toastService = toastService;
        _hotActionsService = hotActionsService;
        _logger = logger;

        Id = ActionId;
        Icon = Lantedor.Client.Enums.Icons.Flash;
        DisplayText = ResourcesProvider.GetString("STR_HOT_ACTIONS");
        IsEnable = true;
        IsVisible = true;

        // The service may be null; then no module actions are ever listed, and only the user's hot
        // actions can be offered.
        if (_hotActionsService != null)
        {
            _hotActionsService.ExternalModuleActionsInitOrAdded += OnModuleActionsAdded;
        }
    }

    protected override async Task ExecuteAsync(SideMenuContext context)
    {
        // Each choice pairs the name shown in the sheet with a runner whose bool result tells
        // success.
        var choices = new List<(string Name, Func<Task<bool>> Run)>();

        // The lock covers only the copy into choices; nothing is awaited under it, and actions
        // added later do not change this run.
        lock (_moduleActions)
        {
            // Only visible and enabled module actions are offered. Their runners report true
            // whenever the command returns without throwing.
            foreach (var action in _moduleActions.Where(action => action.IsVisible && action.IsEnable))
            {
                choices.Add((action.DisplayText, async () =>
                {
                    await action.Command.ExecuteAsync(new HotActionsContext());
                    return true;
                }));
            }
        }

        foreach (var hotAction in await GetUserHotActionsAsync())
        {
            var id = hotAction.Id;
            choices.Add((hotAction.Description, async () =>
            {
                var response = await _scClient.UserManager.ExecuteHotActionAsync(id);
                // Success means a status from 200 to 299; a null response or, for example, 403
                // counts as failure.
                return response != null && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
            }));
        }

        // When neither source gives a choice, a toast says so and no sheet is shown.
        if (choices.Count == 0)
        {
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_NO_HOT_ACTIONS"));
            return;
        }

        var cancel = ResourcesProvider.GetString("STR_CANCEL");
        var picked = await _pageDialogService.DisplayActionSheetAsync(ResourcesProvider.GetString("STR_HOT_ACTIONS"), cancel, null,
            choices.Select(choice => choice.Name).ToArray());
        // The pick is matched back by name. If two choices share a name, the first one runs, and
        // module actions come before user hot actions.
        var chosen = choices.FirstOrDefault(choice => choice.Name == picked);
        // A null pick or a cancel ends the run here. Run is null only when nothing matched and
        // FirstOrDefault returned the default tuple.
        if (picked == null || picked == cancel || chosen.Run == null)
        {
            return;
        }

        bool succeeded;
        try
        {
            // Exceptions from either kind of runner count as failure and are logged with the
            // choice's name.
            succeeded = await chosen.Run();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Hot action {HotAction} failed", chosen.Name);
            succeeded = false;
        }

        // The choice's name is formatted into the success string or the failure string.
        _toastService.DisplayShortToast(string.Format(ResourcesProvider.GetString(succeeded ? "STR_MESSAGE_XEXECUTED" : "STR_MESSAGE_XFAILEDTOEXECUTE"), chosen.Name));
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing && _hotActionsService != null)
        {
            _hotActionsService.ExternalModuleActionsInitOrAdded -= OnModuleActionsAdded;
        }

        base.Dispose(isDisposing);
    }

    private async Task<IList<IHotAction>> GetUserHotActionsAsync()
    {
        var userId = _userIdentityClaimsService.UserId;
        // With no user id, null or the empty Guid, there are no hot actions and no server call.
        if (userId == null || userId == Guid.Empty)
        {
            return new List<IHotAction>();
        }

        try
        {
            var user = await _scClient.GetEntityAsync<IUserEntity>(userId.Value);
            var hotActions = user == null ? null : await user.GetHotActionsAsync();
            // Null entries and entries without a description are dropped, because the description
            // is the name shown in the sheet and matched back to the pick.
            return hotActions?.Where(hotAction => hotAction != null && !string.IsNullOrEmpty(hotAction.Description)).ToList() ?? new List<IHotAction>();
        }
        catch (Exception exception)
        {
            // A failed read gives an empty list, so the module actions can still be offered.
            _logger.LogError(exception, "The hot actions of the user could not be read");
            return new List<IHotAction>();
        }
    }

    private void OnModuleActionsAdded(object sender, IEnumerable<IExternalModuleAction<HotActionsContext>> actions)
    {
        lock (_moduleActions)
        {
            // Actions already in the list are skipped, so an action announced twice is listed
            // once.
            _moduleActions.AddRange(actions.Where(action => !_moduleActions.Contains(action)));
        }
    }
}
