/*
 * Provides the view model of a web page widget. After the base call, SetManagedItem takes the tile
 * plug-in entity from the base class's current entity or from the managed item itself. It then
 * sets the header to the entity's name and exposes the entity's address as Url.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Common;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Components.Widgets.Web.ViewModels;

/// <summary>
/// Widget of a web page entity: the page at its address.
/// </summary>
public sealed class WebWidgetViewModel : WidgetViewModel
{
    private string _url;

    public WebWidgetViewModel(IWorkspaceSecurityCenterClient scClient,
                              IPageDialogService pageDialogService,
                              IExternalModuleActionService<DrawerContext> externalModuleActionService,
                              ILogger<WebWidgetViewModel> logger,
                              ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
    }

    public string Url
    {
        get => _url;
        private set => SetProperty(ref _url, value);
    }

    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);

        // There is no extraction fallback here. A managed item that is neither gives an empty
        // header and a null Url.
        var page = CurrentEntity as ITilePluginEntity ?? managedItem as ITilePluginEntity;
        Header = page?.Name ?? string.Empty;
        // A blank or missing address gives null. Otherwise, leading and trailing spaces are cut
        // before WebPageUtils.MakeCompatible is applied.
        Url = string.IsNullOrWhiteSpace(page?.Url) ? null : WebPageUtils.MakeCompatible(page.Url.Trim());
    }
}
