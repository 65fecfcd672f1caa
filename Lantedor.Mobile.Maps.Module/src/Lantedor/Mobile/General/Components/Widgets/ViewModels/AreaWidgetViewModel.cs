/*
 * Drives a dashboard widget for one area entity and lets the user jump to the map linked to that
 * area. SetManagedItem resolves the area from whatever item the widget is given, uses its name as
 * the header, then hands the item to the base widget. OpenMapCommand runs
 * OnCommandOpenMapExecutedAsync. That method navigates to the map page only when the area exists,
 * its Link is a non-empty Guid and the entity cache returns a map entity for that Guid. When any
 * of these checks fails, the command ends without navigating or telling the user.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.Maps;
using Lantedor.Mobile.Maps.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.ExternalActions;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client;

namespace Lantedor.Mobile.General.Components.Widgets.ViewModels;

/// <summary>
/// Represents an area widget view model.
/// </summary>
public sealed class AreaWidgetViewModel
    : WidgetViewModel
{
    #region Fields
    private IAreaEntity _areaEntity;

    private readonly INavigationService _navigationService;
    #endregion
    #region Properties
    /// <summary>
    /// Gets the area entity.
    /// </summary>
    public IAreaEntity AreaEntity
    {
        get => _areaEntity;
        set => SetProperty(ref _areaEntity, value);
    }
    public IAsyncCommand OpenMapCommand { get; private set; }
    #endregion
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AreaWidgetViewModel"/> class.
    /// </summary>
    /// <param name="scClient">The Security Center client service to use.</param>
    /// <param name="pageDialogService">The page dialog service to use.</param>
    /// <param name="externalModuleActionService">The external module action service to use.</param>
    public AreaWidgetViewModel(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService, IExternalModuleActionService<DrawerContext> externalModuleActionService,INavigationService navigationService, ILogger<AreaWidgetViewModel> logger, ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _navigationService = navigationService;
        // The command is built once here and always wraps OnCommandOpenMapExecutedAsync, so the
        // handler runs under the base helper's busy tracking.
        OpenMapCommand = CreateCommandThatObserveAndChangeIsBusy(OnCommandOpenMapExecutedAsync);
    }

    #endregion
    #region Methods
    /// <summary>
    /// Asynchronously sets the item to display
    /// </summary>
    /// <param name="managedItem">An item.</param>
    /// <param name="entitiesPrivileges">Privilege management.</param>
    /// <returns></returns>
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        // The area is resolved before the base call so AreaEntity and Header are already set when
        // the base class processes the item. If no area can be extracted, AreaEntity becomes null
        // and the previous Header is left as it was.
        AreaEntity = await this.ExtractEntityAsync<IAreaEntity>(managedItem);
        if (AreaEntity is not null)
            Header = AreaEntity.Name;

        await base.SetManagedItem(managedItem, entitiesPrivileges);
    }

    public async Task OnCommandOpenMapExecutedAsync()
    {
        // The checks are chained so the cache lookup in AreaEntityHasValidLink runs only for a
        // non-null area.
        var areaEntitySelected = AreaEntity is not null;
        if (areaEntitySelected)
            areaEntitySelected = await AreaEntityHasValidLink(AreaEntity);

        if (areaEntitySelected)
        {
            // MapId is the area's Link, which the check above has already resolved to a map
            // entity.
            var navigationParams = new MapParameters
            {
                MapId = AreaEntity.Link
            };

            // closeAllModals is false, so any modal pages already open stay on the stack under the
            // map page.
            await _navigationService.NavigateAsync(Pages.Map.Id, navigationParams, closeAllModals: false, animated: true);
        }
    }

    /// <summary>
    /// An empty Link returns false without touching the cache. Otherwise the result is true only
    /// when the cache yields a non-null map entity for that id.
    /// </summary>
    private async Task<bool> AreaEntityHasValidLink(IAreaEntity areaEntity)
    {
        if (areaEntity.Link == Guid.Empty)
            return false;

        var mapEntity = await Context.EntityCache.GetEntityAsync<IMapEntity>(areaEntity.Link);
        if (mapEntity is null)
            return false;

        return true;
    }
    #endregion
}
