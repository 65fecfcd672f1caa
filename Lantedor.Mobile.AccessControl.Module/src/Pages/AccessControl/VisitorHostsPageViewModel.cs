/*
 * Loads and shows the hosts of a visitor. On navigation it reads host ids from
 * VisitorHostsParameters and resolves each through the entity getter into a VisitorHost, then
 * publishes the list through Hosts and sets IsLoading to false. A cardholder host carries only its
 * name. A cardholder-group host also gets the group's escort-capable members and a command that
 * opens them in a generic list page. The member query uses a field list built once in the
 * constructor.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Resources;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using ListContentPage = Lantedor.Mobile.Interfaces.Pages.ListContentPage;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Pages;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <summary>
///     Display the hosts for visitor
/// </summary>
public class VisitorHostsPageViewModel : PageViewModelBase
{
    /// <summary>
    ///     Access to REST API.
    /// </summary>
    protected readonly IEntityGetter _entityGetter;

    /// <summary>
    ///     The navigation service
    /// </summary>
    private readonly INavigationService _navigationService;

    /// <summary>
    ///     SDK escort fields
    /// </summary>
    private readonly string[] _escortFields;

    /// <summary>
    /// The logger
    /// </summary>
    private readonly ILogger _logger;

    /// <summary>
    ///     The host template
    /// </summary>
#pragma warning disable IDE0032
    private readonly DataTemplate _cardholderTemplate = new CardholderItemValueSelectionTemplate();
#pragma warning restore IDE0032

#pragma warning disable IDE0032
    /// <summary>
    ///     The hosts
    /// </summary>
    private ObservableCollection<VisitorHost> _hosts = [];
#pragma warning restore IDE0032

    /// <summary>
    ///     If it is loading
    /// </summary>
    private bool _isLoading = true;

    /// <summary>
    ///     Ctor
    /// </summary>
    /// <param name="scClient"></param>
    /// <param name="entityGetter"></param>
    /// <param name="navigationService"></param>
    /// <param name="logger"></param>
    /// <param name="commandBuilder"></param>
    public VisitorHostsPageViewModel(
        IWorkspaceSecurityCenterClient scClient,
        IEntityGetter entityGetter,
        INavigationService navigationService,
        ILogger<VisitorHostsPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _navigationService = navigationService;
        _entityGetter = entityGetter;
        _logger = logger;

        // Extends the client's default fields with CanEscort and Description so that fetched group
        // members carry the CanEscort value that GetEscortsInGroup filters on.
        var fields = new FieldList(scClient.DefaultFields);
        fields.AddField(nameof(ICardholderEntity.CanEscort), nameof(ICardholderEntity.Description));
        _escortFields = fields.ToArray();
    }

    /// <summary>
    ///     The cardholders hosts
    /// </summary>
    public ObservableCollection<VisitorHost> Hosts
    {
        get => _hosts;
        set => SetProperty(ref _hosts, value);
    }

    /// <summary>
    ///     If it is loading
    /// </summary>
    public bool IsLoading
    {
        get => _isLoading;
        private set => SetProperty(ref _isLoading, value);
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        try
        {
            // Parameters of any other type leave Hosts unchanged, but the finally block still ends
            // loading.
            if (parameters is VisitorHostsParameters visitorHostsParameters)
            {
                var hosts = new List<VisitorHost>();
                // Hosts are resolved one after another, each awaited before the next. Any
                // exception stops the whole loop, so Hosts keeps its previous value and the error
                // is only logged.
                foreach (var hostId in visitorHostsParameters.HostIds)
                {
                    var host = await CreateHostAsync(hostId);
                    hosts.Add(host);
                }

                // Replacing the whole collection raises one property change instead of one
                // notification per added item.
                Hosts = [.. hosts];
            }
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Unable to get hosts for visitor");
        }
        finally
        {
            // Runs on success, on failure and on skipped parameters, so the page never stays in
            // its loading state.
            IsLoading = false;
        }
    }

    private async Task<VisitorHost> CreateHostAsync(Guid hostId)
    {
        var host = await _entityGetter.GetEntityAsync<IEntity>(hostId);
        if (host == null)
        {
            return null;
        }

        var visitorHost = new VisitorHost { Name = host.Name };
        // A plain cardholder needs nothing beyond its name, so it returns without escorts or a
        // command.
        if (host is ICardholderEntity)
        {
            return visitorHost;
        }

        if (host is ICardholderGroupEntity group)
        {
            visitorHost.Escorts = await GetEscortsInGroup(host);
            // The can-execute check reads visitorHost.Escorts, so a group with no escort-capable
            // members gets a disabled command.
            visitorHost.ShowEscortsCommand = CreateCommandThatObserveAndChangeIsBusy<ICollection>(
                OnShowEscortsCommandExecuteAsync,
                _ => visitorHost.Escorts.Any());

            visitorHost.IsGroup = true;
            return visitorHost;
        }

        // The id resolved to an entity that is neither a cardholder nor a cardholder group. It is
        // logged and yields null, like an id that was not found.
        _logger.LogError("Unable to find a cardholder or a cardholder group from the host id provided: {hostId}", hostId);
        return null;
    }

    private async Task OnShowEscortsCommandExecuteAsync(ICollection escorts)
    {
        if (escorts == null)
        {
            return;
        }

        // Opens the shared list page with the escorts, a localized title and the cardholder item
        // template, so the page shows entity items as cardholders.
        var navigationParameters = new ListContentParameters(
            escorts,
            ResourcesProvider.GetString("STE_LABEL_ESCORTS", false))
        {
            ItemTemplate = _cardholderTemplate
        };
        await _navigationService.NavigateAsync(ListContentPage.Id, navigationParameters);
    }

    private async Task<ObservableCollection<IEntityItem>> GetEscortsInGroup(IEntity group)
    {
        var queryFilter = new Sdk.Rest.Client.Client.Queries.QueryFilter(_escortFields);

        // Fetches the group's members, limited to the escort field list, so CanEscort is present
        // on each cardholder.
        var users = await group.GetSafeMembersAsync(queryFilter);
        if (users != null)
        {
            return
            [
                .. users
                    .Where(user =>
                    {
                        // Keeps cardholders allowed to escort and any nested group. For example,
                        // members {cardholder CanEscort=true, cardholder CanEscort=false,
                        // subgroup} give two items.
                        if (user is ICardholderEntity { CanEscort: true } ||
                            user is ICardholderGroupEntity)
                        {
                            return true;
                        }

                        return false;
                    })
                    .Select(entity => new EntityItem(entity))
            ];
        }

        // A null member result gives an empty collection rather than null, so the Any() check in
        // the command stays valid.
        return [];
    }
}
