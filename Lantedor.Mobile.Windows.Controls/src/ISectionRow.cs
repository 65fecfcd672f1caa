/*
 * Row contracts: a titled row, and value rows that expose an object or typed Value plus a Modified
 * event.
 */
namespace Lantedor.Mobile.Windows.Controls;

public interface ISectionRow
{
    string Title { get; }
}

public interface IValueSectionRow : ISectionRow
{
    object Value { get; set; }

    event EventHandler Modified;
}

public interface IValueSectionRow<T> : IValueSectionRow
{
    new T Value { get; set; }
}
