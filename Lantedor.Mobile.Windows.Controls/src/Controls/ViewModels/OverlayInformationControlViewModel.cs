/*
 * Keeps a deduplicated backup of information items and mirrors it into a bindable list only while
 * the overlay is visible. Every change to either list goes through
 * ExecuteOperationOnInformationSource, which serializes the change on a single-slot semaphore.
 * Destroy nulls that semaphore while holding it, so operations already waiting skip their work and
 * later ones return at once. The copy command serializes whatever the visible list holds to JSON,
 * puts it on the clipboard and shows a toast.
 */
namespace Lantedor.Mobile.Windows.Controls.Controls.ViewModels;

using System.Collections.ObjectModel;
using System.Windows.Input;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Resources;
using Newtonsoft.Json;

/// <summary>
/// Represents the view model for the overlay information control.
/// </summary>
public sealed class OverlayInformationControlViewModel : ViewModelBase, IOverlayInformationViewModel
{
    private readonly IToastMessageService _toastService;
    private readonly IClipboardService _clipboardService;
    /// <summary>
    /// Holds every added item whether or not the overlay is shown, so showing it again can rebuild
    /// InformationItemsSource.
    /// </summary>
    private readonly IList<IInformationItem> _informationItemsBackup = [];
    /// <summary>
    /// Permits one list operation at a time; a null value means the view model has been destroyed.
    /// </summary>
    private SemaphoreSlim _informationsLock = new(1, 1);
    private bool _isVisible;
    private IList<IInformationItem> _informationItemsSource = new ObservableCollection<IInformationItem>();

    /// <summary>
    /// Initializes a new instance of the <see cref="OverlayInformationControlViewModel"/> class.
    /// </summary>
    /// <param name="toastService">Toast message service</param>
    /// <param name="clipboardService">Clipboard service</param>
    /// <param name="commandBuilder">Command builder</param>
    public OverlayInformationControlViewModel(IToastMessageService toastService, IClipboardService clipboardService, ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        _toastService = toastService;
        _clipboardService = clipboardService;
        this.CopyToClipboardCommand = commandBuilder.Build(this.ExecuteCopyToClipboardCommandAsync, () => true);
    }

    /// <inheritdoc/>
    public bool IsVisible
    {
        get => _isVisible;
        set => this.SetProperty(ref _isVisible, value, () =>
        {
            // Refilling or clearing under the lock stops AddInformations from interleaving with
            // it.
            this.ExecuteOperationOnInformationSource(() =>
            {
                if (value)
                {
                    // Setting IsVisible at true => adding all informations in the UI list
                    _informationItemsBackup.ForEach(this.AddItemToSource);
                }
                else
                {
                    // Setting IsVisible at false => clearing all informations of the UI list
                    this.InformationItemsSource.Clear();
                }
            });
        });
    }

    /// <inheritdoc/>
    public IList<IInformationItem> InformationItemsSource
    {
        get => _informationItemsSource;
        private set => this.SetProperty(ref _informationItemsSource, value);
    }

    /// <inheritdoc/>
    public ICommand CopyToClipboardCommand { get; }

    /// <inheritdoc/>
    public void AddInformations(IEnumerable<IInformationItem> informations)
    {
        this.ExecuteOperationOnInformationSource(() =>
        {
            List<IInformationItem> newInformations = [];
            foreach (var information in informations)
            {
                // Checking if already contains information
                if (!_informationItemsBackup.Contains(information))
                {
                    newInformations.Add(information);
                }
            }

            // New items go into the backup even while hidden, so they appear once IsVisible
            // becomes true.
            newInformations.ForEach(_informationItemsBackup.Add);

            if (_isVisible)
            {
                // AddItemToSource skips anything the UI list already contains.
                newInformations.ForEach(this.AddItemToSource);
            }
        });
    }

    /// <inheritdoc/>
    public void Clear()
    {
        // Empties both lists, so a later show has nothing to restore.
        this.ExecuteOperationOnInformationSource(() =>
        {
            _informationItemsBackup.Clear();
            this.InformationItemsSource.Clear();
        });
    }

    /// <inheritdoc/>
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // Waits for any running operation to finish, then nulls the lock under it so later
            // operations are skipped while pending ones can still release it.
            var informationsLock = _informationsLock;
            if (informationsLock is not null)
            {
                // Blocks until any running list operation has released the semaphore.
                informationsLock.Wait();
                try
                {
                    // Nulling the field while the lock is held makes waiting operations skip their
                    // action at the re-check and makes new ones return early.
                    _informationsLock = null;
                    _informationItemsBackup.Clear();
                    _informationItemsSource.Clear();
                }
                finally
                {
                    // Releases the captured instance so operations still waiting on it can wake up
                    // and exit.
                    informationsLock.Release();
                }
            }
        }

        base.Destroy(destroying);
    }

    private async Task ExecuteCopyToClipboardCommandAsync()
    {
        try
        {
            // Only the visible list is serialized, so while hidden the copied text is an empty
            // JSON array.
            var serializedInfo = JsonConvert.SerializeObject(this.InformationItemsSource);
            await _clipboardService.SetTextAsync(serializedInfo);
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_COPIED_TO_CLIPBOARD"));
        }
        catch (Exception ex)
        {
            // Failures in serialization, the clipboard or the toast are written to the console and
            // not rethrown.
            Console.WriteLine(ex);
        }
    }

    /// <summary>
    /// Duplicates are detected through the item's own equality, via Contains.
    /// </summary>
    private void AddItemToSource(IInformationItem itemToAdd)
    {
        if (!this.InformationItemsSource.Contains(itemToAdd))
        {
            this.InformationItemsSource.Add(itemToAdd);
        }
    }

    private void ExecuteOperationOnInformationSource(Action informationModificationAction)
    {
        // A local copy is taken so the same instance is released even if Destroy nulls the field
        // in the meantime.
        var informationsLock = _informationsLock;
        if (informationsLock is null || this.IsDestroyed)
        {
            return;
        }

        informationsLock.Wait();
        try
        {
            // Checked again after waiting, because Destroy may have run while this call was
            // blocked.
            if (_informationsLock is not null)
            {
                informationModificationAction();
            }
        }
        finally
        {
            informationsLock.Release();
        }
    }
}
