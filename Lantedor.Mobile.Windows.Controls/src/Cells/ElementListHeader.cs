using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

namespace Lantedor.Mobile.Windows.Controls.Cells;

/// <summary>
/// Header row of a group in the element selection list: the group name, and a Select all toggle
/// when the group allows it. Its binding context is the group's <see cref="ElementList"/>.
/// </summary>
public class ElementListHeader : ContentView
{
    public ElementListHeader()
    {
        var groupName = new Label
        {
            FontSize = 14,
            VerticalOptions = LayoutOptions.End,
            Margin = new Thickness(10),
        };
        groupName.SetBinding(Label.TextProperty, nameof(ElementList.GroupName));
        groupName.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");

        var selectAll = new Label
        {
            FontSize = 14,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.End,
            Margin = new Thickness(10),
        };
        selectAll.SetBinding(Label.TextProperty, nameof(ElementList.SelectAllText));
        selectAll.SetBinding(IsVisibleProperty, nameof(ElementList.ShowSelectAll));
        selectAll.SetBinding(TapGesture.CommandProperty, nameof(ElementList.SelectAllCommand));
        selectAll.SetDynamicResource(Label.TextColorProperty, "Accent");

        var grid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
        };
        grid.SetDynamicResource(BackgroundColorProperty, "GroupListViewColor");
        grid.Add(groupName, 0);
        grid.Add(selectAll, 1);

        Content = grid;
    }
}
