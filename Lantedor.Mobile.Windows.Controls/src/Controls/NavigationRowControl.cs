/*
 * Builds a three-column row once in the constructor: an icon glyph, a stack of title and subtitle,
 * and a chevron. Each label binds to the control's own properties with the control as source, so
 * the row works whatever BindingContext it is given. Unlike NavigationCell, nothing here can hide
 * the chevron, and the tap command is handed to the grid through the TapGesture attached property
 * rather than handled in this class.
 */
using System.Windows.Input;
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls.Controls;

/// <summary>
/// Row that leads to another page: an optional icon glyph, a title, an optional subtitle (the current
/// value) and a chevron; tapping the row runs <see cref="Command"/>.
/// </summary>
public class NavigationRowControl : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationRowControl), string.Empty);

    public static readonly BindableProperty SubtitleProperty =
        BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(NavigationRowControl), null);

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(NavigationRowControl), null);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NavigationRowControl), null);

    public NavigationRowControl()
    {
        var title = new Label { VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
        title.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        var subtitle = new Label { FontSize = 13, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.TailTruncation };
        subtitle.SetBinding(Label.TextProperty, new Binding(nameof(Subtitle), source: this));
        // Subtitle defaults to null, so this label starts hidden and the title sits alone in the
        // vertically centred stack.
        subtitle.SetBinding(IsVisibleProperty, new Binding(nameof(Subtitle), source: this, converter: new IsStringNotEmptyToBooleanConverter()));
        subtitle.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");

        // Uses the GenFont icon font at size 20; Icon must be a glyph of that font for anything
        // meaningful to show.
        var icon = new Label { FontFamily = "GenFont", FontSize = 20, VerticalOptions = LayoutOptions.Center };
        icon.SetBinding(Label.TextProperty, new Binding(nameof(Icon), source: this));
        // With no Icon the label is hidden and the Auto column is left with nothing to size to.
        icon.SetBinding(IsVisibleProperty, new Binding(nameof(Icon), source: this, converter: new IsStringNotEmptyToBooleanConverter()));
        icon.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        var chevron = new Label
        {
            FontFamily = "GenFont",
            Text = IconExtension.GetIcon(Icons.ChevronRight),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.End,
        };
        // No visibility binding: the chevron shows on every row, whether or not Command is set.
        chevron.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");

        // Auto, Star, Auto: icon and chevron take their own widths and the text stack takes the
        // rest, so long titles and subtitles truncate at the tail. Padding is 16 horizontal and 8
        // vertical.
        var grid = new Grid
        {
            Padding = new Thickness(16, 8),
            ColumnSpacing = 8,
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
        };
        grid.Add(icon, 0);
        grid.Add(new VerticalStackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 2, Children = { title, subtitle } }, 1);
        grid.Add(chevron, 2);
        // Binding through the attached property, with this control as source, means a Command set
        // or changed after construction still reaches the grid.
        grid.SetBinding(TapGesture.CommandProperty, new Binding(nameof(Command), source: this));

        Content = grid;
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

    /// <summary>Glyph of the icon font shown before the title; the icon column is empty without it.</summary>
    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}
