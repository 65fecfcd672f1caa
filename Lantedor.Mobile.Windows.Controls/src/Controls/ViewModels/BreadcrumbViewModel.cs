namespace Lantedor.Mobile.Windows.Controls.Controls.ViewModels;

using System.Collections.ObjectModel;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Represents the view model for the breadcrumb control.
/// </summary>
public class BreadcrumbViewModel : ViewModelBase
{
    private string _rootName;
    private string _rootImage;

    /// <summary>
    /// Initializes a new instance of the <see cref="BreadcrumbViewModel"/> class.
    /// </summary>
    /// <param name="commandBuilder">Command builder</param>
    public BreadcrumbViewModel(ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        this.GoToRootCommand = commandBuilder.Build(this.GoToRoot);
        this.SelectBreadcrumbItemCommand = commandBuilder.Build<BreadcrumbItem>(this.ExecuteGoToItem);
    }

    /// <summary>
    /// Gets the command to go back to the root.
    /// </summary>
    public IActionCommand GoToRootCommand { get; }

    /// <summary>
    /// Gets or sets the action to execute when the command to go back to the root is executed.
    /// </summary>
    public Action OnGoToRootCommand { get; set; }

    /// <summary>
    /// Gets the command to select a breadcrumb item.
    /// </summary>
    public IActionCommand<BreadcrumbItem> SelectBreadcrumbItemCommand { get; }

    /// <summary>
    /// Gets or sets the action to execute when a breadcrumb item is selected.
    /// </summary>
    public Action<BreadcrumbItem> OnSelectBreadcrumbItem { get; set; }

    /// <summary>
    /// Gets the name of the root.
    /// </summary>
    public string RootName
    {
        get => this._rootName;
        set => this.SetProperty(ref this._rootName, value);
    }

    /// <summary>
    /// Gets the dynamic image of the root.
    /// </summary>
    public string RootImage
    {
        get => this._rootImage;
        set => this.SetProperty(ref this._rootImage, value);
    }

    /// <summary>
    /// Gets the collection of breadcrumb items.
    /// </summary>
    public ObservableRangeCollection<BreadcrumbItem> BreadcrumbItems { get; } = [];

    /// <inheritdoc/>
    public override bool OnAndroidBackButtonPressed() =>
        this.NavigateBack();

    // Method to go back to the last breadcrumb item
    public bool NavigateBack()
    {
        // A single item means stepping back leaves the trail, so the root command runs and clears
        // everything instead of selecting a neighbour.
        if (this.BreadcrumbItems.Count == 1)
        {
            // Go back to the root
            this.GoToRootCommand.Execute();
            return true;
        }

        var selectedItem = this.BreadcrumbItems.LastOrDefault();
        // Reached with zero items; returning false lets the Android back press fall through to the
        // default handling.
        if (selectedItem is null || !this.BreadcrumbItems.Any())
        {
            return false;
        }

        var indexToRemove = this.BreadcrumbItems.IndexOf(selectedItem);
        // Index minus one yields null when the removed item was first, so no selection is raised
        // then.
        var breadcrumbToSelect = this.BreadcrumbItems.ElementAtOrDefault(indexToRemove - 1);
        this.BreadcrumbItems.RemoveAt(indexToRemove);

        if (breadcrumbToSelect is not null)
        {
            // The new tail must be flagged as last because removing the old tail does not reflag
            // it.
            breadcrumbToSelect.IsLast = true;
            this.OnSelectBreadcrumbItem?.Invoke(breadcrumbToSelect);
        }

        return true;
    }

    /// <summary>
    /// Adds a breadcrumb item to the collection.
    /// </summary>
    /// <param name="item">Breadcrumb item</param>
    public void AddBreadcrumbItem(BreadcrumbItem item)
    {
        // Unflag all the breadcrumb items as the last one
        this.BreadcrumbItems.ForEach(x => x.IsLast = false);

        // Add the new breadcrumb item
        this.BreadcrumbItems.Add(item);
    }

    private void ExecuteGoToItem(BreadcrumbItem item)
    {
        var index = this.BreadcrumbItems.IndexOf(item);
        // Keeps the selected item and everything before it; selecting the third of five (index 2)
        // keeps three items. If the item is absent, IndexOf gives -1 and Take(0) empties the
        // trail.
        var newBreadcrumbItems = new ObservableCollection<BreadcrumbItem>(this.BreadcrumbItems.Take(index + 1)); // +1 because index starts at 0

        this.BreadcrumbItems.Clear();
        // Rebuilt with Clear then AddRange so bound views see a reset followed by the kept items.
        this.BreadcrumbItems.AddRange(newBreadcrumbItems, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

        // Flag only the final breadcrumb item as the last one
        this.BreadcrumbItems.ForEach(i => i.IsLast = this.BreadcrumbItems.IndexOf(i) == (this.BreadcrumbItems.Count - 1));

        // Notify that a breadcrumb item has been selected
        this.OnSelectBreadcrumbItem?.Invoke(item);
    }

    /// <summary>
    /// Clears the trail before invoking the callback so the handler sees an empty list.
    /// </summary>
    private void GoToRoot()
    {
        this.BreadcrumbItems.Clear();
        this.OnGoToRootCommand?.Invoke();
    }
}
