namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// A read-only row: a title and the text of its value.
/// </summary>
public class TextValueRow : ISectionRow
{
    public TextValueRow(string title, string value)
    {
        Title = title;
        Value = value;
    }

    /// <inheritdoc />
    public string Title { get; }

    /// <summary>
    /// The text shown beside the title.
    /// </summary>
    public string Value { get; }
}
