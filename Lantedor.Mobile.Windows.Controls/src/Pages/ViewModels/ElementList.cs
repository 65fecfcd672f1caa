using System.ComponentModel;
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

/// <summary>
/// One group of the element selection list: its name, its elements, and a Select all / Unselect
/// all toggle over them when the group allows several to be picked.
/// </summary>
public sealed class ElementList : Bindable
{
    private readonly List<IElementView> _elements = new();
    private string _groupName;
    private bool _showSelectAll;
    private string _selectAllText;

    public ElementList(IEnumerable<IElementView> elements)
    {
        SelectAllCommand = new Command(ExecuteSelectAll);
        UpdateSelectAllText();

        foreach (var element in elements ?? Enumerable.Empty<IElementView>())
        {
            AddElement(element);
        }
    }

    /// <summary>
    /// Gets or sets the name shown in the group header.
    /// </summary>
    public string GroupName
    {
        get => _groupName;
        set => SetProperty(ref _groupName, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the header offers to select every element of the group.
    /// </summary>
    public bool ShowSelectAll
    {
        get => _showSelectAll;
        set => SetProperty(ref _showSelectAll, value);
    }

    /// <summary>
    /// Gets the text of the toggle: Unselect all once every element is selected, Select all otherwise.
    /// </summary>
    public string SelectAllText
    {
        get => _selectAllText;
        private set => SetProperty(ref _selectAllText, value);
    }

    /// <summary>
    /// Gets the elements of the group, in the order they were added.
    /// </summary>
    public IReadOnlyList<IElementView> Elements => _elements;

    /// <summary>
    /// Gets the command that selects every element of the group, or unselects them all when they
    /// are all selected already.
    /// </summary>
    public ICommand SelectAllCommand { get; }

    /// <summary>
    /// True when the group has elements and all of them are selected.
    /// </summary>
    public bool AreAllSelected => _elements.Count > 0 && _elements.All(element => element.IsSelected);

    public void AddElement(IElementView element)
    {
        _elements.Add(element);
        element.PropertyChanged += OnElementPropertyChanged;
        UpdateSelectAllText();
    }

    /// <summary>
    /// Empties the group and stops listening to its elements; the elements themselves are not disposed.
    /// </summary>
    public void ClearItems()
    {
        foreach (var element in _elements)
        {
            element.PropertyChanged -= OnElementPropertyChanged;
        }

        _elements.Clear();
        UpdateSelectAllText();
    }

    private void ExecuteSelectAll()
    {
        // Each change is seen by the page through the element's own PropertyChanged, so the page
        // keeps its selected list and Apply state in step.
        var select = !AreAllSelected;
        foreach (var element in _elements.ToList())
        {
            element.IsSelected = select;
        }
    }

    private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IElementView.IsSelected))
        {
            UpdateSelectAllText();
        }
    }

    private void UpdateSelectAllText()
    {
        SelectAllText = ResourcesProvider.GetString(AreAllSelected ? "STR_UNSELECT_ALL" : "STR_SELECT_ALL");
        RaisePropertyChanged(nameof(AreAllSelected));
    }
}
