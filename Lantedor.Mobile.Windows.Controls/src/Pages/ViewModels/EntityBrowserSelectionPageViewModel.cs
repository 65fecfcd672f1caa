using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.EntityBrowser;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

/// <summary>
/// Page model of the entity picker. The browser it hosts is set up from the same
/// <see cref="EntityBrowserSelectionParameters"/>. In single selection, tapping an entity completes
/// the page with it; otherwise Apply completes it with the entities picked. Either way the result
/// carries the type filter and offline choice left in the browser. Cancel completes it with null.
/// </summary>
public class EntityBrowserSelectionPageViewModel : PageViewModelBase
{
    private readonly ILogger _logger;
    private TaskCompletionSource<EntityBrowserSelectionResults> _taskCompletion;
    private EntityBrowserCtlViewModel _entityBrowser;
    private SelectionModeEnum _selectionMode;
    private string _titlePage;

    public EntityBrowserSelectionPageViewModel(INavigationService navigationService,
        ILogger<EntityBrowserSelectionPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _logger = logger;
        ApplyCommand = commandBuilder.Build(ExecuteApplyCommand);
        CancelCommand = commandBuilder.Build(ExecuteCancelCommand);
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
                Detach(previous);
                Attach(value);
            }
        }
    }

    /// <summary>
    /// Gets the selection mode; Apply is hidden in single selection, where a tap completes the page.
    /// </summary>
    public SelectionModeEnum SelectionMode
    {
        get => _selectionMode;
        private set => SetProperty(ref _selectionMode, value);
    }

    /// <summary>
    /// Gets the title shown in the navigation bar.
    /// </summary>
    public string TitlePage
    {
        get => _titlePage;
        private set => SetProperty(ref _titlePage, value);
    }

    public IActionCommand ApplyCommand { get; }

    public IActionCommand CancelCommand { get; }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is EntityBrowserSelectionParameters selectionParameters)
        {
            _taskCompletion = selectionParameters.TaskCompletion;
            TitlePage = selectionParameters.PageTitle;
            SelectionMode = selectionParameters.SelectionMode;
        }
    }

    public override bool OnAndroidBackButtonPressed() => EntityBrowser?.OnAndroidBackButtonPressed() ?? false;

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            Detach(EntityBrowser);
        }

        base.Destroy(destroying);
    }

    private void Attach(EntityBrowserCtlViewModel entityBrowser)
    {
        if (entityBrowser != null)
        {
            entityBrowser.SelectEntity = OnEntitySelected;
            entityBrowser.SelectionModeChanged += OnEntityBrowserSelectionModeChanged;
        }
    }

    private void Detach(EntityBrowserCtlViewModel entityBrowser)
    {
        if (entityBrowser != null)
        {
            entityBrowser.SelectEntity = null;
            entityBrowser.SelectionModeChanged -= OnEntityBrowserSelectionModeChanged;
        }
    }

    private void OnEntityBrowserSelectionModeChanged(object sender, EventArgs e)
    {
        SelectionMode = EntityBrowser.SelectionMode;
    }

    /// <summary>
    /// Called by the browser when an entity is tapped in single selection.
    /// </summary>
    private void OnEntitySelected(IEntityItem entityItem)
    {
        if (SelectionMode != SelectionModeEnum.SingleSelection || entityItem?.Entity == null)
        {
            return;
        }

        Complete(new List<IEntity> { entityItem.Entity });
    }

    private void ExecuteApplyCommand()
    {
        Complete(EntityBrowser?.SelectedItems.Select(item => item.Entity).ToList() ?? new());
    }

    private void ExecuteCancelCommand()
    {
        // Null tells the caller the selection was cancelled.
        _taskCompletion?.TrySetResult(null);
    }

    private void Complete(List<IEntity> entities)
    {
        try
        {
            // TrySetResult makes a second Apply, tap or Cancel a no-op.
            _taskCompletion?.TrySetResult(new EntityBrowserSelectionResults
            {
                Entities = entities,
                FilterSelectedEntityType = EntityBrowser?.SelectedEntityTypes,
                FilterShowOfflineEntities = EntityBrowser?.ShowOfflineEntities ?? false
            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occurred while returning the selected entities");
        }
    }
}
