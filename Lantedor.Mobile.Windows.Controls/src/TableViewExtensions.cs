/*
 * Lets a TableSection be filled from a bound list through the attached Rows property. Assigning a
 * new list clears the section and adds one cell per ISectionRow, with the cell type chosen by the
 * row's type. Each cell's BindingContext is its row, so the cells' bindings read and write the
 * row's properties. Changes made inside the list after it is assigned are not followed; only
 * assigning a list rebuilds the cells.
 */
using System.Collections;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Fills a table section from a list of <see cref="ISectionRow"/>, one cell per row.
/// </summary>
public static class TableViewExtensions
{
    /// <summary>
    /// The rows of a <see cref="TableSection"/>; setting a new list replaces all the section's cells.
    /// </summary>
    public static readonly BindableProperty RowsProperty =
        BindableProperty.CreateAttached("Rows", typeof(IEnumerable), typeof(TableViewExtensions), null, propertyChanged: OnRowsChanged);

    public static IEnumerable GetRows(BindableObject view) => (IEnumerable)view.GetValue(RowsProperty);

    public static void SetRows(BindableObject view, IEnumerable value) => view.SetValue(RowsProperty, value);

    private static void OnRowsChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Rows set on anything other than a TableSection are ignored.
        if (bindable is not TableSection section)
        {
            return;
        }

        // The section is cleared first, so assigning null empties it.
        section.Clear();

        if (newValue is IEnumerable rows)
        {
            // OfType skips nulls and entries that are not ISectionRow, without failing.
            foreach (var row in rows.OfType<ISectionRow>())
            {
                section.Add(CreateCell(row));
            }
        }
    }

    private static Cell CreateCell(ISectionRow row)
    {
        Cell cell;

        // The first matching case wins, so a row that fits several cases gets the earliest one.
        switch (row)
        {
            case EntryRow:
                var entryCell = new EntryCell { Label = row.Title };
                entryCell.SetBinding(EntryCell.TextProperty, new Binding(nameof(EntryRow.Value), BindingMode.TwoWay));
                entryCell.SetBinding(EntryCell.HorizontalTextAlignmentProperty, new Binding(nameof(EntryRow.TextAlignment)));
                cell = entryCell;
                break;

            case DateTimeRow:
                var datePicker = new DatePicker { VerticalOptions = LayoutOptions.Center };
                datePicker.SetBinding(DatePicker.DateProperty, new Binding(nameof(DateTimeRow.Date), BindingMode.TwoWay));
                var timePicker = new TimePicker { VerticalOptions = LayoutOptions.Center };
                timePicker.SetBinding(TimePicker.TimeProperty, new Binding(nameof(DateTimeRow.Time), BindingMode.TwoWay));
                var title = new Label { Text = row.Title, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
                // The title column takes the width left over by the two auto-sized pickers and
                // truncates at the end when space runs short.
                var grid = new Grid
                {
                    Padding = new Thickness(16, 4),
                    ColumnSpacing = 8,
                    ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) },
                };
                grid.Add(title, 0);
                grid.Add(datePicker, 1);
                grid.Add(timePicker, 2);
                cell = new ViewCell { View = grid };
                break;

            case TextValueRow textValueRow:
                // Detail is copied once, not bound, so a later change of Value does not show in
                // this cell.
                cell = new TextCell { Text = row.Title, Detail = textValueRow.Value };
                break;

            case IValueSectionRow:
                var valueCell = new TextCell { Text = row.Title };
                valueCell.SetBinding(TextCell.DetailProperty, new Binding(nameof(IValueSectionRow.Value)));
                cell = valueCell;
                break;

            default:
                cell = new TextCell { Text = row.Title };
                break;
        }

        // The bindings made above have no source of their own, so they resolve against this
        // context.
        cell.BindingContext = row;
        return cell;
    }
}
