/*
 * View model for a hit details page. When navigation hands it a PlateHit, it fills bindable image,
 * name, attribute and rule properties from the hit's own data, then improves them with entity
 * lookups and a full-size image report that run in the background. Commands open a fullscreen
 * image or read details, move the map to the first read's location and pin it once the map control
 * loads, and open the new wanted page pre-filled with the first read's plate. Two BehaviorSubjects
 * mirror the first read's images so that a fullscreen page can observe the upgrade to full
 * resolution. Both subjects are disposed in Destroy.
 */
using Lantedor.Client;
using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;
using Microsoft.Maui.Graphics;
using System.Reactive.Subjects;
using Color = Microsoft.Maui.Graphics.Color;
using ImageSource = Microsoft.Maui.Controls.ImageSource;
using IRead = Lantedor.Sdk.Rest.Client.Client.Interfaces.IRead;

namespace Lantedor.Mobile.AutoVu.Pages.ViewModels;

public sealed class HitDetailsPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Key looked up in the hit-level Attributes (not the read's) when a shared permit hit is shown
    /// side by side.
    /// </summary>
    private const string PermitIdAttributeName = "PermitID";
    /// <summary>
    /// Holds the latest ContextImage1 so a page that subscribes later still gets the current image
    /// at once; it starts as null.
    /// </summary>
    private readonly BehaviorSubject<ImageSource?> _contextImage1Subject = new(null);
    private readonly BehaviorSubject<ImageSource?> _plateImage1Subject = new(null);
    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly IMapService _mapService;
    private readonly INavigationService _navigationService;
    private readonly IToastMessageService _toastService;
    private readonly IReportResultsService _reportResultsService;

    /// <summary>
    /// Rebuilt as a new list on every PlateHit change rather than edited in place.
    /// </summary>
    private IList<ISectionRow>? _attributes;
    private string? _otherDataTile;
    private bool _isQuerying;
    private ImageSource? _contextImage1;
    private ImageSource? _plateImage1;
    private ImageSource? _contextImage2;
    private ImageSource? _plateImage2;
    private PlateHit? _plateHit;
    private Color _ruleColor;
    private string? _ruleName;
    private string? _unitName;
    private string? _patrollerName;
    /// <summary>
    /// True when the second read has plate text; this switches both the attribute rows and what
    /// ShowItemCommand opens.
    /// </summary>
    private bool _sideBySide;

    public IList<ISectionRow>? Attributes
    {
        get { return _attributes; }
        set { SetProperty(ref _attributes, value); }
    }

    public string? OtherDataTitle
    {
        get { return _otherDataTile; }
        set { SetProperty(ref _otherDataTile, value); }
    }

    public bool IsQuerying
    {
        get { return _isQuerying; }
        set { SetProperty(ref _isQuerying, value); }
    }

    public ImageSource? ContextImage1
    {
        get { return _contextImage1; }
        // The callback passes the new value on to the subject, so an open fullscreen page bound to
        // it sees the thumbnail replaced by the full-size image.
        set => SetProperty(ref _contextImage1, value, () => _contextImage1Subject.OnNext(value));
    }

    public ImageSource? PlateImage1
    {
        get { return _plateImage1; }
        set => SetProperty(ref _plateImage1, value, () => _plateImage1Subject.OnNext(value));
    }

    public ImageSource? ContextImage2
    {
        get { return _contextImage2; }
        set { SetProperty(ref _contextImage2, value); }
    }

    public ImageSource? PlateImage2
    {
        get { return _plateImage2; }
        set { SetProperty(ref _plateImage2, value); }
    }

    public PlateHit? PlateHit
    {
        get { return _plateHit; }
        // OnPlateHitChanged does all the loading for the page, so assigning a hit is what starts
        // every lookup.
        set { SetProperty(ref _plateHit, value, OnPlateHitChanged); }
    }

    public Color RuleColor
    {
        get { return _ruleColor; }
        set { SetProperty(ref _ruleColor, value); }
    }

    public string? RuleName
    {
        get { return _ruleName; }
        set { SetProperty(ref _ruleName, value); }
    }

    public string? UnitName
    {
        get { return _unitName; }
        set { SetProperty(ref _unitName, value); }
    }

    public string? PatrollerName
    {
        get { return _patrollerName; }
        set { SetProperty(ref _patrollerName, value); }
    }

    public bool SideBySide
    {
        get { return _sideBySide; }
        set { SetProperty(ref _sideBySide, value); }
    }

    public IActionCommand GoToCommand { get; private set; }

    public IActionCommand<string> ShowItemCommand { get; private set; }

    public IActionCommand AddToHotListCommand { get; set; }

    public HitDetailsPageViewModel(IWorkspaceSecurityCenterClient client, INavigationService navigationService,
        IMapService mapService, IToastMessageService toastService, ICommandBuilder commandBuilder
        , IReportResultsService reportResultsService)
        : base(navigationService, commandBuilder)
    {
        _client = client;
        _navigationService = navigationService;
        _mapService = mapService;
        _toastService = toastService;
        _reportResultsService = reportResultsService;

        // The can-execute check depends on the first read's location being usable.
        GoToCommand = commandBuilder.Build(OnCommandGoToExecute, OnCommandGoToCanExecute);
        ShowItemCommand = commandBuilder.Build<string>(OnCommandShowItemExecute);
        AddToHotListCommand = commandBuilder.Build(OnAddToHotListCommandExecute);
    }

    /// <summary>
    /// Requests full-size images for Read1 and then Read2, one after the other. A thumbnail is
    /// replaced only when the report returns an image for it, so a missing image keeps the hit's
    /// own one. IsQuerying stays true for the whole run and is cleared in finally even on error. An
    /// exception on Read1 skips Read2, because both share one try block.
    /// </summary>
    private async Task RetrieveFullResolutionImagesAsync()
    {
        try
        {
            IsQuerying = true;

            // Only started from OnPlateHitChanged, which returns before this point when the hit is
            // null.
            var plateRead = _plateHit!.Read1;
            var report = new ReadByIdReport
            {
                ReadId = plateRead.Id,
                RetrieveImagesOptions = "FullSize"
            };
            // Limits the query to the source that produced the read.
            report.Sources.Add(plateRead.SourceId);
            MobileLprReadReportResult? results = await _reportResultsService.GetReportResults<MobileLprReadReportResult>(report);
            // Matches a non-null result with at least one read; only the first read is used.
            if (results is { Reads.Count: > 0 })
            {
                IRead? read = results.Reads[0];
                ImageSource? contextImage = read.ContextImage?.ToImageSource();
                ImageSource? plateImage = read.LprImage?.ToImageSource();
                if (contextImage != null) ContextImage1 = contextImage;
                if (plateImage != null) PlateImage1 = plateImage;
            }

            // Read2 is optional; when it is null the hit has a single read and only the first pair
            // of images is fetched.
            plateRead = _plateHit.Read2;
            if (plateRead != null)
            {
                report = new ReadByIdReport
                {
                    ReadId = plateRead.Id,
                    RetrieveImagesOptions = "FullSize"
                };
                report.Sources.Add(plateRead.SourceId);
                results = await _reportResultsService.GetReportResults<MobileLprReadReportResult>(report);
                if (results is { Reads.Count: > 0 })
                {
                    IRead? read = results.Reads[0];
                    ImageSource? contextImage = read.ContextImage?.ToImageSource();
                    ImageSource? plateImage = read.LprImage?.ToImageSource();
                    if (contextImage != null) ContextImage2 = contextImage;
                    if (plateImage != null) PlateImage2 = plateImage;
                }
            }
        }
        catch (Exception ex)
        {
            Application.Current!.Trace("Unable to retrieve full resolution images", ex);
        }
        finally
        {
            IsQuerying = false;
        }
    }

    /// <summary>
    /// Sets the name whenever the entity is found, but sets the color only when the entity is a
    /// hotlist. For any other rule type, RuleColor keeps its current value. Failures are traced,
    /// not surfaced.
    /// </summary>
    private async Task RetrieveRuleAsync()
    {
        try
        {
            var rule = await _client.GetEntityAsync<IEntity>(_plateHit!.RuleId, "Color");
            if (rule != null)
            {
                RuleName = rule.Name;
                if (rule is IHotlistEntity hotList)
                {
                    RuleColor = Color.FromArgb(hotList.Color);
                }
            }
        }
        catch (Exception ex)
        {
            Application.Current!.Trace("Unable to parse rule's information", ex);
        }
    }

    /// <summary>
    /// async void because it is a command handler, so errors must be caught here. With no hit, it
    /// navigates with null parameters and the page opens empty.
    /// </summary>
    private async void OnAddToHotListCommandExecute()
    {
        try
        {
            NewWantedParameters? navigationParameters = null;
            if (PlateHit != null)
                navigationParameters = new NewWantedParameters() { PlateNumber = PlateHit?.Read1?.Plate, PlateState = PlateHit?.Read1?.PlateState };

            await NavigationService.NavigateAsync(NewWanted.Id, navigationParameters);
        }
        catch (Exception e)
        {
            Application.Current!.Trace("Error while trying to navigate to Add New Hotlist page", e);
        }
    }

    /// <summary>
    /// async void because it runs as the PlateHit change callback. Exceptions from the awaited
    /// entity lookups below are caught and only traced.
    /// </summary>
    private async void OnPlateHitChanged()
    {
        // Every later step reads _plateHit, so a cleared hit leaves the previous values on screen.
        if (_plateHit == null)
            return;

        // The hit's own thumbnails are shown at once; the full-size ones replace them later.
        ContextImage1 = _plateHit?.Read1?.ContextImage;
        PlateImage1 = _plateHit?.Read1?.PlateImage;
        ContextImage2 = _plateHit?.Read2?.ContextImage;
        PlateImage2 = _plateHit?.Read2?.PlateImage;
        // Example: when Read2 is null or its PlateText is empty, this is false and the single-read
        // layout is used.
        SideBySide = !string.IsNullOrEmpty(_plateHit?.Read2?.PlateText);

        var attributes = new List<ISectionRow>();
        // The single-read layout lists every attribute of Read1. The side-by-side layout shows
        // only the permit id, and only for shared permit hits.
        if (!SideBySide)
        {
            if (_plateHit?.Read1?.Attributes != null)
            {
                foreach (var kv in _plateHit?.Read1?.Attributes)
                {
                    attributes.Add(new TextValueRow(kv.Key, kv.Value));
                }
            }
        }
        else
        {
            // With no PermitID attribute, no row is added and the list stays empty.
            if (_plateHit.HitType == (int)HitType.SharedPermit && _plateHit.Attributes.TryGetValue(PermitIdAttributeName, out string? permitId))
            {
                attributes.Add(new TextValueRow(ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_SHARED_PERMIT_RULE"), permitId));
            }
        }
        Attributes = attributes;
        // The title is set only when there are rows; it is not reset here when the list is empty.
        if (Attributes.Count > 0)
        {
            OtherDataTitle = ResourcesProvider.GetString("STR_ANALYTICS");
        }

        // A name carried on the hit wins. Otherwise the unit is looked up by SourceId, and an
        // empty Guid skips the lookup. A failed lookup is traced and leaves UnitName unchanged.
        if (string.IsNullOrEmpty(_plateHit.UnitName))
        {
            if (_plateHit.SourceId != Guid.Empty)
            {
                try
                {
                    var unit = await _client.GetEntityAsync<IEntity>(_plateHit.SourceId);
                    if (unit != null) UnitName = unit.Name;
                }
                catch (Exception ex)
                {
                    Application.Current!.Trace("Unable to retrieve unit's information", ex);
                }
            }
        }
        else
        {
            UnitName = _plateHit.UnitName;
        }

        // Same rule as for the unit: the stored name first, otherwise a lookup by PatrollerId.
        if (string.IsNullOrEmpty(_plateHit.PatrollerName))
        {
            if (_plateHit.PatrollerId != Guid.Empty)
            {
                try
                {
                    var patroller = await _client.GetEntityAsync<IEntity>(_plateHit.PatrollerId);
                    if (patroller != null) PatrollerName = patroller.Name;
                }
                catch (Exception ex)
                {
                    Application.Current!.Trace("Unable to retrieve patroller's information", ex);
                }
            }
        }
        else
        {
            PatrollerName = _plateHit.PatrollerName;
        }
        if (_plateHit?.RuleId != Guid.Empty)
        {
            // Not awaited. The rule and image loads start only after the unit and patroller
            // lookups above have finished, and they then run alongside each other.
            RetrieveRuleAsync().FireAndForget();
        }
        RetrieveFullResolutionImagesAsync().FireAndForget();
        Application.Current!.Trace("Debug", $"Displaying details for hit {_plateHit.HitType}", $"Hit:{_plateHit.Id} " + $"{Environment.NewLine}Rule:{_plateHit.RuleId} " + $"{Environment.NewLine}Timestamp:{_plateHit.Timestamp} " +
            $"{Environment.NewLine}");
    }

    /// <summary>
    /// Blocks the command only for a location that exists but is unknown or null. A read with no
    /// location at all leaves the command enabled, and the execute handler then does nothing.
    /// </summary>
    private bool OnCommandGoToCanExecute()
    {
        bool isValid = true;
        GeoCoordinate? coord = PlateHit?.Read1?.Location;
        if (coord != null)
        {
            isValid = !coord.IsUnknown && !coord.IsNull;
        }
        return isValid;
    }

    /// <summary>
    /// Only the value "context" selects the context image or Read1; any other string, including
    /// null, selects the plate image or Read2.
    /// </summary>
    private async void OnCommandShowItemExecute(string? s)
    {
        if (!SideBySide)
        {
            try
            {
                // The subject, not a snapshot of the image, is passed on, so the fullscreen page
                // keeps receiving later image updates.
                var imageSubject = s == "context" ? _contextImage1Subject : _plateImage1Subject;
                // Navigation is skipped while no image is available yet.
                if (imageSubject.TryGetValue(out var imageSource) && imageSource != null)
                {
                    string title = s == "context"
                        ? ResourcesProvider.GetString("STE_LABEL_CONTEXT")!
                        : ResourcesProvider.GetString("STE_LABEL_PLATE")!;
                    var parameters = new FullscreenImageParameters
                    {
                        ImageObservable = imageSubject,
                        Title = title
                    };
                    await _navigationService.NavigateAsync(FullscreenImage.Id, parameters);
                }
            }
            catch (Exception e)
            {
                Application.Current!.Trace("An error has occurred while opening context image", e, this);
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE")!);
            }
        }
        else
        {
            try
            {
                var read = s == "context"
                    ? PlateHit!.Read1
                    : PlateHit!.Read2;
                // In the side-by-side layout, a missing read simply does nothing.
                if (read is null) return;
                var parameters = new ReadDetailsParameters
                {
                    Read = read
                };

                await _navigationService.NavigateAsync(Pages.ReadDetails.Id, parameters, forwardResult: false);
            }
            catch (Exception e)
            {
                Application.Current!.Trace("An error has occurred while opening context image", e, this);
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE")!);
            }
        }
    }
    /// <summary>
    /// The map is framed by bounds of 200 around the first read's location. The pin is placed only
    /// after the map control reports that it has loaded.
    /// </summary>
    private async void OnCommandGoToExecute()
    {
        try
        {
            GeoCoordinate? location = PlateHit?.Read1?.Location;
            if (location != null && _mapService != null)
            {
                var viewArea = new GeoBounds(location, 200);
                // Subscribes before GoToAsync so the load event raised during navigation is not
                // missed.
                _mapService.MapControlLoaded += MapServiceOnMapControlLoaded;
                await _mapService.GoToAsync(viewArea, false);
            }
        }
        catch (Exception e)
        {
            Application.Current!.Trace("An error has occurred while locating read", e, this);
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION")!);
        }
    }

    /// <summary>
    /// Pins the first read's location, plate text and address. It then unsubscribes so the pin is
    /// placed once for each GoTo.
    /// </summary>
    private void MapServiceOnMapControlLoaded(object? sender, EventArgs e)
    {
        var searchPinInfo = new SearchPinInfo(
            PlateHit?.Read1?.Location,
            PlateHit?.Read1?.PlateText,
            PlateHit?.Read1?.Address);

        _mapService.SetSearchPin(searchPinInfo);
        _mapService.MapControlLoaded -= MapServiceOnMapControlLoaded;
    }

    /// <summary>
    /// Only HitDetailsParameters supply a hit; any other parameter type leaves the page empty.
    /// OnPlateHitChanged is async void, so its failures do not reach this catch.
    /// </summary>
    public override async Task InitializeAsync(NavigationParameters? parameters)
    {
        await base.InitializeAsync(parameters);
        try
        {
            if (parameters is HitDetailsParameters pageParameters)
            {
                PlateHit = pageParameters.Hit;
            }
        }
        catch (Exception e)
        {
            Application.Current!.Trace("Could not navigate to plate details page", e);
        }
    }

    /// <summary>
    /// Disposing the subjects ends any fullscreen subscription to them. Removing the handler covers
    /// a GoTo whose map never finished loading.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);
        if (destroying)
        {
            _contextImage1Subject.Dispose();
            _plateImage1Subject.Dispose();
            _mapService.MapControlLoaded -= MapServiceOnMapControlLoaded;
        }
    }
}
