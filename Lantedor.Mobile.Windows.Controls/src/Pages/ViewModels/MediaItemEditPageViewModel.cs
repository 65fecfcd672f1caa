/*
 * Edits the name and description of a media item in a popup and reports the outcome through the
 * caller's TaskCompletionSource. InitializeAsync takes the completion source, the item and an
 * optional uniqueness check from the parameters, then loads the item's text into Name and
 * Description. Each change to those two runs Validate. Validate rebuilds both error lists and
 * raises IsNameValid and IsDescriptionValid, which SaveCommand observes to enable or disable
 * itself. Save and Cancel both finish through TrySetResult, so only the first of them sets the
 * result.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

/// <summary>
/// Page model of the popup that names and describes a media item. Saving writes the name and
/// description to the item and completes with (true, whether anything changed); cancelling
/// completes with (false, false) and leaves the item untouched.
/// </summary>
public class MediaItemEditPageViewModel : PageViewModelBase
{
    private TaskCompletionSource<(bool, bool)> _taskCompletion;
    private MediaItem _mediaItem;
    private Func<MediaItem, string, bool> _isMediaItemNameUnique;
    private string _name = string.Empty;
    private string _description = string.Empty;
    private IList<string> _nameErrors = new List<string>();
    private IList<string> _descriptionErrors = new List<string>();

    public MediaItemEditPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        CancelCommand = commandBuilder.Build(ExecuteCancelCommand);
        // Save is enabled only when both error lists are empty, and it re-checks whenever Validate
        // raises the two validity properties.
        SaveCommand = commandBuilder.ThatObservesProperty(() => IsNameValid)
            .ThatObservesProperty(() => IsDescriptionValid)
            .Build(ExecuteSaveCommand, () => IsNameValid && IsDescriptionValid);
    }

    /// <summary>
    /// Gets the most characters a name may have.
    /// </summary>
    public int NameMaxLength => 255;

    /// <summary>
    /// Gets the most characters a description may have.
    /// </summary>
    public int DescriptionMaxLength => 1024;

    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value, Validate);
    }

    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value, Validate);
    }

    /// <summary>
    /// Gets the reasons the name cannot be saved; empty when it can.
    /// </summary>
    public IList<string> NameErrors
    {
        get => _nameErrors;
        private set => SetProperty(ref _nameErrors, value);
    }

    /// <summary>
    /// Gets the reasons the description cannot be saved; empty when it can.
    /// </summary>
    public IList<string> DescriptionErrors
    {
        get => _descriptionErrors;
        private set => SetProperty(ref _descriptionErrors, value);
    }

    /// <summary>
    /// This value is computed from NameErrors, so nothing raises it on its own; Validate raises it
    /// after replacing the list.
    /// </summary>
    public bool IsNameValid => NameErrors.Count == 0;

    public bool IsDescriptionValid => DescriptionErrors.Count == 0;

    public IActionCommand CancelCommand { get; }

    public IActionCommand SaveCommand { get; }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is MediaItemEditPageParameters editParameters)
        {
            _taskCompletion = editParameters.TaskCompletion;
            _mediaItem = editParameters.MediaItem;
            _isMediaItemNameUnique = editParameters.IsMediaItemNameUnique;
            Title = ResourcesProvider.GetString(editParameters.IsMediaItemBeingAdded ? "STE_LABEL_ADD_DOCUMENT" : "STE_LABEL_EDIT_DOCUMENT");
            // A null item or null text falls back to empty, so Name and Description do not start
            // as null from here.
            Name = _mediaItem?.Name ?? string.Empty;
            Description = _mediaItem?.Description ?? string.Empty;
        }
    }

    private void Validate()
    {
        var nameErrors = new List<string>();
        // Only the first failing check is reported. A name of three spaces gives the empty error
        // and skips the uniqueness and length checks.
        if (string.IsNullOrWhiteSpace(Name))
        {
            nameErrors.Add(ResourcesProvider.GetString("STE_MESSAGE_ERROR_CANNOT_BE_EMPTY"));
        }
        else if (_isMediaItemNameUnique != null && !_isMediaItemNameUnique(_mediaItem, Name.Trim()))
        {
            // Uniqueness is judged on the trimmed name, together with the item being edited, so "
            // Scan  " is checked as "Scan".
            nameErrors.Add(ResourcesProvider.GetString("STE_MESSAGE_ERROR_NAME_MUST_BE_UNIQUE"));
        }
        else if (Name.Trim().Length > NameMaxLength)
        {
            // Length also counts the trimmed name: 300 characters, 50 of them surrounding spaces,
            // count as 250 and pass the 255 limit.
            nameErrors.Add(ResourcesProvider.GetString("STE_MESSAGE_ERROR_INVALID_FORMAT"));
        }

        var descriptionErrors = new List<string>();
        // The description is measured untrimmed, and null counts as zero characters.
        if ((Description?.Length ?? 0) > DescriptionMaxLength)
        {
            descriptionErrors.Add(ResourcesProvider.GetString("STE_MESSAGE_ERROR_INVALID_FORMAT"));
        }

        NameErrors = nameErrors;
        DescriptionErrors = descriptionErrors;
        RaisePropertyChanged(nameof(IsNameValid));
        RaisePropertyChanged(nameof(IsDescriptionValid));
    }

    private void ExecuteSaveCommand()
    {
        // When there is no caller, or when Cancel or an earlier Save has already completed the
        // task, the item is left unchanged.
        if (_taskCompletion == null || _taskCompletion.Task.IsCompleted)
        {
            return;
        }

        var name = Name.Trim();
        var description = Description ?? string.Empty;
        var changed = false;
        if (_mediaItem != null)
        {
            // The comparison uses the trimmed name and treats a null stored description as empty.
            // Saving empty text for an item with no description therefore reports false.
            changed = name != _mediaItem.Name || description != (_mediaItem.Description ?? string.Empty);
            _mediaItem.Name = name;
            _mediaItem.Description = description;
        }

        _taskCompletion.TrySetResult((true, changed));
    }

    private void ExecuteCancelCommand()
    {
        // Cancel never touches the item. After a Save the task is already complete, so this does
        // nothing.
        _taskCompletion?.TrySetResult((false, false));
    }
}
