using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// A titled row whose value the user types; shown as an entry cell by <see cref="TableViewExtensions.RowsProperty"/>.
/// </summary>
public class EntryRow : Bindable, IValueSectionRow<string>
{
    private string _value;
    private TextAlignment _textAlignment = TextAlignment.Start;

    public EntryRow(string title, string value)
    {
        Title = title;
        _value = value;
    }

    /// <inheritdoc />
    public string Title { get; }

    /// <summary>
    /// The typed text; every change raises <see cref="Modified"/>.
    /// </summary>
    public string Value
    {
        get => _value;
        set
        {
            if (SetProperty(ref _value, value))
            {
                Modified?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    object IValueSectionRow.Value
    {
        get => Value;
        set => Value = value?.ToString();
    }

    /// <summary>
    /// Where the typed text sits in the cell.
    /// </summary>
    public TextAlignment TextAlignment
    {
        get => _textAlignment;
        set => SetProperty(ref _textAlignment, value);
    }

    /// <inheritdoc />
    public event EventHandler Modified;
}
