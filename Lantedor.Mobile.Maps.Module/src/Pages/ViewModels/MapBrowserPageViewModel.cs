using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Maps.Pages.ViewModels;

/// <summary>
/// Page to choose the map to show: the user browses the areas and picks a map or an area linked
/// to one; the page completes with that map's id, or null when cancelled.
/// </summary>
public sealed class MapBrowserPageViewModel : PageViewModelBase
{
    private TaskCompletionSource<Guid?> _taskCompletion;
    private EntityBrowserCtlViewModel _entityBrowser;

    public MapBrowserPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        CancelCommand = commandBuilder.Build(OnCancelCommandExecute);
    }

    /// <summary>
    /// Gets or sets the view model of the hosted entity browser.
    /// </summary>
    public EntityBrowserCtlViewModel EntityBrowser
    {
        get => _entityBrowser;
        set
        {
            var previous = _entityBrowser;
            if (SetProperty(ref _entityBrowser, value))
            {
                if (previous is not null)
                    previous.SelectEntity = null;
                if (value is not null)
                    value.SelectEntity = OnEntitySelected;
            }
        }
    }

    public IActionCommand CancelCommand { get; }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is MapBrowserParameters browserParameters)
        {
            _taskCompletion = browserParameters.TaskCompletion;
        }
    }

    public override bool OnAndroidBackButtonPressed() => EntityBrowser?.OnAndroidBackButtonPressed() ?? false;

    protected override void Destroy(bool destroying)
    {
        if (destroying && _entityBrowser is not null)
        {
            _entityBrowser.SelectEntity = null;
        }

        base.Destroy(destroying);
    }

    /// <summary>
    /// A map is its own choice; an area gives the map it is linked to; anything else, or an area
    /// without map, chooses nothing.
    /// </summary>
    private void OnEntitySelected(IEntityItem entityItem)
    {
        Guid? mapId = entityItem?.Entity switch
        {
            IMapEntity map => map.Id,
            IAreaEntity { Link: var link } when link != Guid.Empty => link,
            _ => null
        };

        if (mapId is not null)
        {
            _taskCompletion?.TrySetResult(mapId);
        }
    }

    private void OnCancelCommandExecute()
    {
        // Null tells the map the choice was cancelled.
        _taskCompletion?.TrySetResult(null);
    }
}
