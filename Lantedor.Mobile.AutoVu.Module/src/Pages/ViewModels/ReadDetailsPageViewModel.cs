/*
 * View model for a page that shows one plate read. Assigning PlateRead, normally from the
 * navigation parameters in InitializeAsync, fills the images, attribute rows and unit and
 * patroller names, then starts a background query for full-size images that replace the first ones
 * when found. Each image setter also pushes the image into a BehaviorSubject, and the fullscreen
 * viewer is handed that subject, so it can pick up a later replacement. The go-to command moves
 * the map to bounds around the read's location and pins the read once the map control reports it
 * has loaded. Destroy disposes both subjects and detaches the map handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.Reports;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AutoVu.Pages.ViewModels;

public sealed class ReadDetailsPageViewModel : PageViewModelBase
{
    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly IMapService _mapService;
    private readonly INavigationService _navigationService;
    private readonly IToastMessageService _toastService;
    private readonly ILogger _logger;
    private readonly IReportResultsService _reportResultsService;

    /// <summary>
    /// These subjects start at null and hold the latest image for each slot, which lets the
    /// fullscreen page observe updates rather than a single snapshot.
    /// </summary>
    private readonly BehaviorSubject<ImageSource?> _contextImageSubject = new(null);
    private readonly BehaviorSubject<ImageSource?> _plateImageSubject = new(null);

    #region UI Properties

    private IList<ISectionRow>? _attributes;
    public IList<ISectionRow>? Attributes
    {
        get => _attributes;
        set => SetProperty(ref _attributes, value);
    }

    private bool _isQuerying;
    public bool IsQuerying
    {
        get => _isQuerying;
        set => SetProperty(ref _isQuerying, value);
    }

    private ImageSource? _contextImage;
    public ImageSource? ContextImage
    {
        get => _contextImage;
        // The SetProperty callback forwards the new image to the subject, keeping the value read
        // by the fullscreen command in step with this property.
        set => SetProperty(ref _contextImage, value, () => _contextImageSubject.OnNext(value));
    }

    private ImageSource? _plateImage;
    public ImageSource? PlateImage
    {
        get => _plateImage;
        set => SetProperty(ref _plateImage, value, () => _plateImageSubject.OnNext(value));
    }

    private PlateRead? _plateRead;
    public PlateRead? PlateRead
    {
        get => _plateRead;
        set
        {
            // OnPlateReadChanged is async void, so this setter returns before the unit and
            // patroller lookups and the image query have finished.
            SetProperty(ref _plateRead, value, OnPlateReadChanged);
        }
    }

    private string? _unitName;
    public string? UnitName
    {
        get => _unitName;
        set => SetProperty(ref _unitName, value);
    }

    private string? _patrollerName;
    public string? PatrollerName
    {
        get => _patrollerName;
        set => SetProperty(ref _patrollerName, value);
    }

    #endregion

    #region Commands

    public IActionCommand GoToCommand { get; set; }
    public IActionCommand<string?> ShowFullImageCommand { get; set; }
    public IActionCommand? AddToHotListCommand { get; set; }

    #endregion

    #region Constructors

    public ReadDetailsPageViewModel(
        IWorkspaceSecurityCenterClient client,
        INavigationService navigationService,
        IMapService mapService,
        IToastMessageService toastService,
        ILogger logger,
        ICommandBuilder commandBuilder,
        IReportResultsService reportResultsService)
        : base(navigationService, commandBuilder)
    {
        _client = client;
        _navigationService = navigationService;
        _mapService = mapService;
        _toastService = toastService;
        _logger = logger;
        _reportResultsService = reportResultsService;

        // Whether GoTo can run depends only on the current read's location; see
        // OnCommandGoToCanExecute.
        GoToCommand = commandBuilder.Build(OnCommandGoToExecute, OnCommandGoToCanExecute);
        ShowFullImageCommand = commandBuilder.Build<string?>(OnCommandShowContextImageExecute);
        AddToHotListCommand = commandBuilder.Build(OnAddToHotListCommandExecute);
    }

    #endregion

    #region Commands associations

    /// <summary>
    /// Requests a ReadByIdReport for the current read's id and source, asking for full-size images.
    /// Only non-null images from the first returned read replace the current ones, so the existing
    /// images stay when the result is null, holds no reads or the query throws. IsQuerying is true
    /// for the whole call, and errors are logged and not rethrown. It dereferences _plateRead, so
    /// it must only run after a read has been set, as OnPlateReadChanged ensures.
    /// </summary>
    private async Task RetrieveFullResolutionImagesAsync()
    {
        try
        {
            IsQuerying = true;
            var report = new ReadByIdReport
            {
                ReadId = _plateRead!.Id,
                RetrieveImagesOptions = "FullSize",
                Sources = { _plateRead!.SourceId }
            };

            MobileLprReadReportResult results = await _reportResultsService.GetReportResults<MobileLprReadReportResult>(report);
            if (results != null)
            {
                ImageSource? contextImage = null;
                ImageSource? plateImage = null;
                var firstRead = results.Reads.FirstOrDefault();
                if (firstRead != null)
                {
                    contextImage = firstRead.ContextImage?.ToImageSource();
                    plateImage = firstRead.LprImage?.ToImageSource();
                }
                if (contextImage != null)
                {
                    ContextImage = contextImage;
                }
                if (plateImage != null)
                {
                    PlateImage = plateImage;
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unable to retrieve full resolution images");
        }
        finally
        {
            IsQuerying = false;
        }
    }

    /// <summary>
    /// Opens the new wanted page fullscreen, prefilled with the read's plate and state; with no
    /// read it still navigates, passing null parameters. Because the method is async void, failures
    /// are only logged.
    /// </summary>
    private async void OnAddToHotListCommandExecute()
    {
        try
        {
            NewWantedParameters? navigationParameters = null;

            if (PlateRead != null)
                navigationParameters = new NewWantedParameters()
                {
                    PlateNumber = PlateRead?.Plate,
                    PlateState = PlateRead?.PlateState
                };

            await NavigationService.NavigateAsync(Interfaces.Pages.NewWanted.Id,
                navigationParameters,
                fullscreen: true
            );
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while trying to navigate to Add New Hotlist page");
        }
    }
        
    /// <summary>
    /// Fills the display in order: images from the read, one text row per attribute key and value,
    /// then the unit and patroller names. A name already on the read is used directly. Otherwise
    /// the entity is fetched by id, skipped when the id is Guid.Empty, and a failed or null lookup
    /// leaves the current name unchanged. The full-resolution query is started last and not
    /// awaited.
    /// </summary>
    private async void OnPlateReadChanged()
    {
        if (_plateRead == null) return;
        ContextImage = _plateRead.ContextImage;
        PlateImage = _plateRead.PlateImage;

        // A new list is built and assigned as a whole, so the Attributes property raises its
        // change notification once; a read without attributes yields an empty list, not null.
        var attributes = new List<ISectionRow>();

        if (_plateRead.Attributes != null)
        {
            foreach (var kv in _plateRead.Attributes)
            {
                attributes.Add(new TextValueRow(kv.Key, kv.Value));
            }
        }

        Attributes = attributes;

        if (string.IsNullOrEmpty(_plateRead.UnitName))
        {
            if (_plateRead.SourceId != Guid.Empty)
            {
                try
                {
                    var unit = await _client.GetEntityAsync<Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity>(_plateRead.SourceId);
                    if (unit != null) UnitName = unit.Name;
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Unable to retrieve unit name");
                }
            }
        }
        else
        {
            UnitName = _plateRead.UnitName;
        }

        if (string.IsNullOrEmpty(_plateRead.PatrollerName))
        {
            if (_plateRead.PatrollerId != Guid.Empty)
            {
                try
                {
                    var patroller = await _client.GetEntityAsync<Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity>(_plateRead.PatrollerId);
                    if (patroller != null) PatrollerName = patroller.Name;
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Unable to retrieve patroller name");
                }
            }
        }
        else
        {
            PatrollerName = _plateRead.PatrollerName;
        }

        // Fire and forget the retrieval of full resolution images after displaying details
        RetrieveFullResolutionImagesAsync().FireAndForget();
        // Each NewLine placeholder receives Environment.NewLine, so the structured message spans
        // several lines.
        _logger.LogDebug("Displaying details for read {PlateReadText} {NewLine1}" +
                            "Read:{PlateReadId} {NewLine2}" +
                            "{NewLine3}" +
                            "Location:{PlateReadAddress} {PlateReadLocation} {NewLine4}" +
                            "Timestamp:{PlateReadTimestamp} {NewLine5}"
            , _plateRead.PlateText, Environment.NewLine, _plateRead.Id, Environment.NewLine, Environment.NewLine
            , _plateRead.Address, _plateRead.Location, Environment.NewLine, _plateRead.Timestamp, Environment.NewLine);
    }

    /// <summary>
    /// With no read or no location the command stays enabled, and GoTo then does nothing. A
    /// location flagged IsUnknown or IsNull disables it.
    /// </summary>
    private bool OnCommandGoToCanExecute()
    {
        var canExecute = true;
        var location = PlateRead?.Location;
        if (location != null)
        {
            canExecute = !location.IsUnknown && !location.IsNull;
        }
        return canExecute;
    }

    private async void OnCommandShowContextImageExecute(string? s)
    {
        try
        {
            // Any argument other than "context", null included, selects the plate image.
            BehaviorSubject<ImageSource?> imageSubject = s == "context" ? _contextImageSubject : _plateImageSubject;

            // Nothing opens when the subject has no value or the current image is null.
            if (!imageSubject.TryGetValue(out var imageSource) || imageSource == null) return;

            // The page title follows the same "context" test, so it always matches the chosen
            // image.
            var title = s == "context" ? ResourcesProvider.GetString("STE_LABEL_CONTEXT") : ResourcesProvider.GetString("STE_LABEL_PLATE");
            // The subject itself is passed, not the image, so an open viewer sees the
            // full-resolution image when it arrives.
            var parameters = new FullscreenImageParameters
            {
                ImageObservable = imageSubject,
                Title = title
            };

            await _navigationService.NavigateAsync(Interfaces.Pages.FullscreenImage.Id,
                parameters,
                fullscreen: true
            );
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while opening context image");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }
    }

    private async void OnCommandGoToExecute()
    {
        try
        {
            var location = PlateRead?.Location;

            // Without a location this does nothing and shows no message.
            if (location != null && _mapService != null)
            {
                // The view area is built from the read's location with a bound of 200.
                var viewArea = new GeoBounds(location, 200);

                // The handler is attached before GoToAsync so the pin can be placed once the map
                // control loads; the handler removes itself after it runs.
                _mapService.MapControlLoaded += MapServiceOnMapControlLoaded;

                await _mapService.GoToAsync(viewArea, false);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while locating read");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
        }
    }

    private void MapServiceOnMapControlLoaded(object? sender, EventArgs e)
    {
        // Uses PlateRead as it is when the event fires, which may differ from the read shown when
        // the command ran.
        var pinInfo = new SearchPinInfo(PlateRead!.Location, PlateRead.PlateText, PlateRead.Address);
        // The pin carries the read's location, plate text and address.
        _mapService.SetSearchPin(pinInfo);
        // Unsubscribing here stops later map loads from placing the pin again.
        _mapService.MapControlLoaded -= MapServiceOnMapControlLoaded;
    }

    #endregion

    #region Lifetime

    public override async Task InitializeAsync(NavigationParameters? parameters)
    {
        await base.InitializeAsync(parameters);
        try
        {
            // Only ReadDetailsParameters supply a read; any other parameters leave PlateRead
            // unset, but the title is still set.
            if (parameters is ReadDetailsParameters pageParameters)
            {
                // Assigning through the property triggers OnPlateReadChanged, which loads
                // everything the page shows.
                PlateRead = pageParameters.Read;
            }
            Title = ResourcesProvider.GetString("STE_LABEL_READ");
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Could not navigate to plate details page");
        }
    }

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        // Subjects and the map handler are released only on a real destroy, not when destroying is
        // false.
        if (destroying)
        {
            _contextImageSubject.Dispose();
            _plateImageSubject.Dispose();

            // Detaching here covers a GoTo whose map control never reported a load, so the map
            // service keeps no reference to this view model.
            _mapService.MapControlLoaded -= MapServiceOnMapControlLoaded;
        }
    }

    #endregion
}
