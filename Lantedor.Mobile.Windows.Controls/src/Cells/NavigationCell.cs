/*
 * Builds the row once in the constructor and binds each label to the cell's own bindable
 * properties, so Title, Subtitle and CanNavigate can be set from XAML, styles or bindings and the
 * labels follow. Taps go through OnTapped, which drops them while CanNavigate is false and
 * otherwise hands them to the base cell.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls.Cells;

/// <summary>
/// Table row that leads to another page: a title, an optional subtitle (the current value) and a
/// chevron. Tapping runs <see cref="ExtendedViewCell.Command"/> while <see cref="CanNavigate"/> is true.
/// </summary>
public class NavigationCell : ExtendedViewCell
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationCell), string.Empty);

    public static readonly BindableProperty SubtitleProperty =
        BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(NavigationCell), null);

    /// <summary>
    /// When false the row is shown without its chevron and taps do nothing.
    /// </summary>
    public static readonly BindableProperty CanNavigateProperty =
        BindableProperty.Create(nameof(CanNavigate), typeof(bool), typeof(NavigationCell), true);

    public NavigationCell()
    {
        var title = new Label { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
        // The source is the cell itself, not the BindingContext, so these bindings keep working
        // whatever data object the cell is bound to.
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
        title.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        var subtitle = new Label { FontSize = 13, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
        subtitle.SetBinding(Label.TextProperty, new Binding(nameof(Subtitle), source: this));
        // Visibility follows Subtitle through the converter, so with the default null subtitle the
        // title sits alone in the vertically centred text stack.
        subtitle.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(Subtitle), source: this, converter: new IsStringNotEmptyToBooleanConverter()));
        subtitle.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");

        var chevron = new Label
        {
            FontFamily = "GenFont",
            Text = IconExtension.GetIcon(Icons.ChevronRight),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.End,
        };
        // Bound straight to the bool CanNavigate, so the chevron disappears at the same moment
        // OnTapped starts ignoring taps.
        chevron.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(CanNavigate), source: this));
        chevron.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");

        var texts = new VerticalStackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 2, Children = { title, subtitle } };
        // Star then Auto: the chevron gets just its own width and the texts take the rest,
        // truncating at the tail rather than pushing the chevron off the row. Padding is 16 left
        // and right and 8 top and bottom.
        var grid = new Grid
        {
            Padding = new Thickness(16, 8),
            ColumnSpacing = 8,
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
        };
        grid.Add(texts, 0);
        grid.Add(chevron, 1);

        View = grid;
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Subtitle
    {
        get => (string)GetValue(SubtitleProperty);
        set => SetValue(SubtitleProperty, value);
    }

    public bool CanNavigate
    {
        get => (bool)GetValue(CanNavigateProperty);
        set => SetValue(CanNavigateProperty, value);
    }

    protected override void OnTapped()
    {
        // Read at tap time, so a change to CanNavigate after the cell is built takes effect on the
        // next tap without rebinding anything.
        if (!CanNavigate)
        {
            return;
        }

        base.OnTapped();
    }
}
