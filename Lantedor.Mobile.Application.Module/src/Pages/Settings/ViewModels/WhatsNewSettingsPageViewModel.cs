using Lantedor.Mobile.Application.Pages.Settings.ViewModels;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// View model for the <see cref="WhatsNewSettingsPage "/>.
/// </summary>
internal class WhatsNewSettingsPageViewModel : PageViewModelBase, IDisposable
{
    #region Fields

    private readonly INewFeatureAwarenessService _newFeatureAwarenessService;
    private readonly IBrowserService _browserService;
    private readonly ILogger _logger;
    private readonly IConnectivityService _connectivityService;
    private readonly IAnalyticsService _analyticsService;
    private bool _isNotifiedForNewFeatures; // bell logic
    private bool _isNeverShowAgainPopupEnforced; // bell logic - if enforced then the "notify me" checkbox shouldn't be available - due to AA registry configuration
    private bool _isUrlLinkVisible; // hide the link if not connected to the internet

    private const string UrlLearnMoreLink = "https://www.vendor.example/product-releases/search?keywords=&page=1&product_line=Security%20Mobile&q=&size=10&sortBy=most-recent";

    private ObservableCollection<IFeatureItem> _allFeatureItems; // Contain a list of feature.

    #endregion

    #region Properties

    public IActionCommand<IFeatureItem> ShowVersionSettingsPageCommand { get; }
    public IActionCommand ShowExternalWebsiteCommand { get; }

    /// <summary>
    /// Gets or sets a boolean indicating if the user is notified of new features.
    /// </summary>
    public bool IsNotifiedForNewFeatures
    {
        get => _isNotifiedForNewFeatures;
        set => SetProperty(ref _isNotifiedForNewFeatures, value, OnNotifiedToggleChange);
    }

    /// <summary>
    /// Gets or sets a boolean indicating if the never show again preference is enforced.
    /// </summary>
    public bool IsNeverShowAgainPopupEnforced
    {
        get => _isNeverShowAgainPopupEnforced;
        set => SetProperty(ref _isNeverShowAgainPopupEnforced, value);
    }

    /// <summary>
    /// hide the link if not connected to the internet
    /// </summary>
    public bool IsUrlLinkVisible
    {
        get => _isUrlLinkVisible;
        set => SetProperty(ref _isUrlLinkVisible, value);
    }

    /// <summary>
    /// Gets the feature items, sorted by descending unique id.
    /// </summary>
    public ObservableCollection<IFeatureItem> AllFeatureItems
    {
        get => _allFeatureItems;
        private set => SetProperty(ref _allFeatureItems, value);
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WhatsNewSettingsPageViewModel"/> class.
    /// </summary>
    public WhatsNewSettingsPageViewModel(
        INavigationService navigationService,
        INewFeatureAwarenessService newFeatureAwarenessService,
        IBrowserService browserService,
        ILogger<WhatsNewFeaturePageViewModel> logger,
        IConnectivityService connectivityService,
        IAnalyticsService analyticsService,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        Title = ResourcesProvider.GetString("STE_WHATS_NEW", false);
        _newFeatureAwarenessService = newFeatureAwarenessService;
        _browserService = browserService;
        _logger = logger;
        _connectivityService = connectivityService;
        _analyticsService = analyticsService;

        // Commands
        ShowVersionSettingsPageCommand = commandBuilder.Build<IFeatureItem>(OnShowVersionSettingPageCommandExecute);
        ShowExternalWebsiteCommand = commandBuilder.Build(OnShowExternalWebsiteCommandExecute);


        // Run after the services are assigned, because it reads from the feature awareness
        // service.
        ReadFeatureAwarenessSettings();

        // is connected to the internet
        IsUrlLinkVisible = _connectivityService.HasInternet;
        // This subscription keeps the view model reachable from the connectivity service until
        // Dispose removes it.
        _connectivityService.ConnectivityModified += OnConnectivityModified;

    }

    #endregion

    #region Private Event Handlers

    private void ReadFeatureAwarenessSettings()
    {
        // Reading the stored value here also raises OnNotifiedToggleChange, but the values are
        // then opposite, so nothing is written back.
        IsNotifiedForNewFeatures = !_newFeatureAwarenessService.NeverShowWhatsNewBadgeAgain;
        IsNeverShowAgainPopupEnforced = _newFeatureAwarenessService.NeverShowWhatsNewBadgeAgainEnforced;

        SetFeaturesItems();
    }

    private void SetFeaturesItems()
    {
        // Sorting by UniqueId descending puts the newest release first; an empty service list
        // gives an empty collection.
        var allFeaturesSorted = _newFeatureAwarenessService.FeatureItems.OrderByDescending(feature =>
            feature.UniqueId);

        AllFeatureItems = new ObservableCollection<IFeatureItem>(allFeaturesSorted);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Method called to update the whats new service of the change event.
    /// If the AA registry settings have changed at runtime then the user setting shouldn't be save in config file.
    /// </summary>
    private void OnNotifiedToggleChange()
    {
        // The service stores "never show again", the inverse of this toggle, so equal values mean
        // the toggle differs from what is stored. Writes are skipped while the preference is
        // enforced, leaving the stored value untouched.
        if (_newFeatureAwarenessService.NeverShowWhatsNewBadgeAgain == IsNotifiedForNewFeatures &&
            !_newFeatureAwarenessService.NeverShowWhatsNewBadgeAgainEnforced
           )
        {
            _logger.LogInformation($"Settings changed: NeverShowWhatsNewPopupAgain changed to: {!IsNotifiedForNewFeatures}");
            _newFeatureAwarenessService.NeverShowWhatsNewBadgeAgain = !IsNotifiedForNewFeatures;
        }
    }

    private void RemoveIsNewForClickedFeature(IFeatureItem item)
    {
        // Looked up by UniqueId in the service's list, since the item passed in may be an earlier
        // copy from before a rebuild. If no item matches, nothing changes.
        var feature = _newFeatureAwarenessService.FeatureItems.FirstOrDefault(x => x.UniqueId == item.UniqueId);

        if (feature is not null)
        {
            _newFeatureAwarenessService.SetFeatureIsNew(feature.UniqueId, false);
            // Clears the flag on the service's own item as well, so the rebuilt list shows it
            // without the "new" mark.
            feature.IsNew = false;
            // Rebuilds the whole collection from the service, so the list stays sorted newest
            // first and rows are refreshed.
            SetFeaturesItems();
        }
    }

    #endregion
    #region Private Command Handlers

    /// <summary>
    /// Open the <see cref="WhatsNewFeaturePage"/> with the chosen version.
    /// </summary>
    private async void OnShowVersionSettingPageCommandExecute(IFeatureItem item)
    {
        var pageParameters = new WhatsNewFeatureParameters { NewFeatureItem = item };
        try
        {
            var properties = new Dictionary<string, string>
            {
                { "Version name", item.FeatureName },
            };
            _analyticsService.TrackEvent("Whats new: version selected", properties);

            // The "new" mark is cleared after this await, whether or not navigation succeeded,
            // because errors are caught and only logged.
            await NavigationService.NavigateAsync(Pages.WhatsNewFeaturePage.Id, pageParameters);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }

        //Remove isNew in the clicked feature item.
        if (item.IsNew)
            RemoveIsNewForClickedFeature(item);
    }

    /// <summary>
    /// The method that is called when the show external website button is clicked.
    /// Open the website page that contains the version.
    /// </summary>
    private async void OnShowExternalWebsiteCommandExecute()
    {
        try
        {

            // The event is tracked before the browser opens, so a click is counted even if opening
            // fails.
            _analyticsService.TrackEvent("Whats new: website link clicked", null);

            // The link is a fixed constant, so this Uri is always built from the same string.
            await _browserService.OpenUriAsync(new Uri(UrlLearnMoreLink));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
    }

    /// <summary>
    /// Updates the link visibility when the internet connectivity changes.
    /// </summary>
    private void OnConnectivityModified(object sender, ConnectivityModifiedEventArgs connectivityModifiedEventArgs)
    {
        // Uses the state carried by the event, not a fresh read of HasInternet.
        IsUrlLinkVisible = connectivityModifiedEventArgs.HasInternet;
    }

    #endregion
    #region IDisposable

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    ///     Disposes of this page view model.
    /// </summary>
    /// <param name="disposing">True if disposing, false if not.</param>
    protected virtual void Dispose(bool disposing)
    {

        if (disposing)
        {
            // Must match the subscription made in the constructor, or events keep reaching a
            // disposed view model.
            _connectivityService.ConnectivityModified -= OnConnectivityModified;
        }
    }

    #endregion
}
