/*
 * Backs a datum detail view. Initialize loads the datum, title, description, icon and field
 * values, and four commands built in the constructor each act on the FieldValue the view passes
 * in. Copy puts the value's text on the clipboard, open-link and view-image navigate to a web page
 * or a fullscreen image page, and play hands the value to an audio service. Both navigation paths
 * take their page title from RetrieveTitle, and failures in playing or viewing are logged and
 * shown as a short toast.
 */
using DryIoc;
using IContainer = DryIoc.IContainer;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Correlation.Controls.ViewModels;
#region DatumViewerViewModel class

/// <summary>
/// Viewmodel providing the datum viewer information.
/// </summary>
public sealed class DatumViewerViewModel : ViewModelBase, IDatumViewModel
{

    #region Fields

    private IDatum _datum;

    private string _description;

    private List<KeyValuePair<string, string>> _fields;

    private ImageSource _icon;

    private string _title;

    private bool _showDescription;

    private bool _showTitle;

    private IList<FieldValue> _values;
    private readonly IToastMessageService _toastService;
    private readonly INavigationService _navigationService;
    private readonly IClipboardService _clipboardService;
    private readonly ILogger _logger;

    #endregion Fields

    #region Life cycle

    /// <summary>
    /// Initializes a new instance of the <see cref="DatumViewerViewModel"/> class.
    /// </summary>
    public DatumViewerViewModel(IContainer container,
        IToastMessageService toastService,
        INavigationService navigationService,
        IClipboardService clipboardService,
        ILogger<DatumViewerViewModel> logger,
        ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        Container = container;
        _toastService = toastService;
        _navigationService = navigationService;
        _clipboardService = clipboardService;
        _logger = logger;

        // Each command wraps one handler from the Commands region and takes the bound FieldValue
        // as its parameter; copy and view-image are asynchronous, open-link and play are
        // synchronous.
        CopyClipboardCommand = commandBuilder.Build<FieldValue>(OnCommandCopyClipboardExecuteAsync);
        OpenLinkCommand = commandBuilder.Build<FieldValue>(OnCommandOpenLinkExecute);
        PlayCommand = commandBuilder.Build<FieldValue>(OnCommandPlayExecute);
        ViewImageCommand = commandBuilder.Build<FieldValue>(OnCommandViewImageExecuteAsync);
    }
    #endregion Life cycle

    #region Public methods

    /// <summary>
    /// Assigns the backing fields directly instead of using the property setters, so no
    /// property-change notification is raised for these values.
    /// </summary>
    public void Initialize(IDatum datum, string title, string description, ImageSource icon, IList<FieldValue> values)
    {
        _datum = datum;

        _title = title;

        _description = description;

        _icon = icon;

        _values = values;
    }

    #endregion Public methods

    #region Private methods
    /// <summary>
    /// Builds web page parameters from the URL and the title chosen by RetrieveTitle, then awaits
    /// navigation; only the open-link handler calls it.
    /// </summary>
    private async Task LaunchFullscreenWeb(string url)
    {
        var pageParameters = new WebParameters
        {
            Title = RetrieveTitle(),
            Url = url
        };

        await _navigationService.NavigateAsync(Interfaces.Pages.Web.Id, pageParameters);
    }

    /// <summary>
    /// Prefers Description and falls back to Title when the description is null or empty; with
    /// Description "" and Title "Gate 3" it returns "Gate 3", and it returns null when both are
    /// unset.
    /// </summary>
    private string RetrieveTitle()
    {
        string title = Description;

        if (string.IsNullOrEmpty(title))
        {
            title = Title;
        }

        return title;
    }
    #endregion Private methods

    #region Public properties

    public DryIoc.IContainer Container { get; }

    public IAsyncCommand<FieldValue> CopyClipboardCommand { get; private set; }

    /// <inheritdoc/>
    public IDatum Datum
    {
        get => _datum;
        set => SetProperty(ref _datum, value);
    }

    /// <inheritdoc/>
    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value);
    }

    /// <inheritdoc/>
    public ImageSource Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value);
    }

    /// <inheritdoc/>
    public List<KeyValuePair<string, string>> Fields
    {
        get => _fields;
        set => SetProperty(ref _fields, value);
    }

    /// <inheritdoc/>
    public IActionCommand<FieldValue> OpenLinkCommand { get; private set; }

    /// <inheritdoc/>
    public IActionCommand<FieldValue> PlayCommand { get; private set; }

    /// <inheritdoc/>
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    /// <inheritdoc/>
    public bool ShowDescription
    {
        get => _showDescription;
        set => SetProperty(ref _showDescription, value);
    }

    /// <inheritdoc/>
    public bool ShowTitle
    {
        get => _showTitle;
        set => SetProperty(ref _showTitle, value);
    }

    /// <inheritdoc/>
    public IList<FieldValue> Values
    {
        get => _values;
        set => SetProperty(ref _values, value);
    }

    /// <inheritdoc/>
    public IAsyncCommand<FieldValue> ViewImageCommand { get; private set; }
    #endregion Public properties

    #region Commands

    private async Task OnCommandCopyClipboardExecuteAsync(FieldValue field)
    {
        // The value is turned into text with ToString, so any value type can be copied; a null
        // field, a null value or empty text leaves the clipboard unchanged.
        var url = field?.Value?.ToString();

        if (!string.IsNullOrEmpty(url))
        { 
            await _clipboardService.SetTextAsync(url);
        }
    }

    private void OnCommandOpenLinkExecute(FieldValue field)
    {
        string url = field?.Value?.ToString();
        if (!string.IsNullOrEmpty(url))
        {
            // The navigation task is discarded, so the command returns at once without waiting for
            // the page to open.
            _ = LaunchFullscreenWeb(url);
        }
    }

    private void OnCommandPlayExecute(FieldValue field)
    {
        // The audio service is resolved on every run; if it resolves to null the command does
        // nothing and shows no toast.
        var audio = InstanceResolver.Resolve<IAudioService>();
        if (audio is not null)
        {
            try
            {
                // Only string values are played; any other value type gives null here and the
                // command ends silently.
                var data = field?.Value as string;

                if (!string.IsNullOrEmpty(data))
                {
                    // A non-empty ExtendedKey selects the base64 path, where the string is decoded
                    // to bytes before Init; otherwise the string itself goes to Init.
                    var url = field?.DatumFieldValue?.ExtendedKey;
                    if (!string.IsNullOrEmpty(url))
                    {
                        // Text that is not valid base64 throws FormatException here, and the catch
                        // below logs it and shows the toast.
                        var buffer = Convert.FromBase64String(data);
                        audio.Init(buffer);
                        audio.Play();
                    }
                    else
                    {
                        audio.Init(data);
                        audio.Play();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while playing raw audio data");
                _toastService.DisplayShortToast("Unable to play audio file");
            }
        }
    }

    private async Task OnCommandViewImageExecuteAsync(FieldValue field)
    {
        // Set before navigating, so an exception thrown by navigation is logged but shows no
        // toast.
        var success = false;

        try
        {
            // A null field throws here and is caught with success still false, so the toast
            // appears; a value that is not an ImageSource also ends at the toast.
            if (field.Value is ImageSource src)
            {
                success = true;

                // Stream the image
                var parameters = new Windows.Controls.Pages.FullscreenImageParameters
                {
                    ImageObservable = System.Reactive.Linq.Observable.Return(src),
                    Title = RetrieveTitle()
                };

                await _navigationService.NavigateAsync(Interfaces.Pages.FullscreenImage.Id, parameters, true);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while opening the image");
        }

        if (!success)
        {
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }
    }

    #endregion Commands
}

#endregion DatumViewerViewModel
