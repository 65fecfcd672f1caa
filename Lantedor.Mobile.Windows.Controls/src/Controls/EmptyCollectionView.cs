/*
 * Lays out an image and two labels in one vertically centred stack and binds each to the view's
 * own properties with the view itself as source, so they do not depend on the BindingContext. Both
 * labels come from NewLabel and differ only in the bound property, font size and colour resource.
 */
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.Windows.Controls.Controls;

/// <summary>
/// What a list shows while it has no items: an optional image, a title and a subtitle, centred;
/// each part is hidden while it is unset.
/// </summary>
public class EmptyCollectionView : ContentView
{
    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(EmptyCollectionView), null);

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(EmptyCollectionView), null);

    public static readonly BindableProperty SubTitleProperty =
        BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(EmptyCollectionView), null);

    public EmptyCollectionView()
    {
        // Only the height is fixed, at 64; the image is centred horizontally in the stack.
        var image = new Image { HeightRequest = 64, HorizontalOptions = LayoutOptions.Center };
        image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
        image.SetBinding(IsVisibleProperty, new Binding(nameof(ImageSource), source: this, converter: new IsStringNotEmptyToBooleanConverter()));

        var title = NewLabel(nameof(Title), 18, "ForegroundColor");
        var subTitle = NewLabel(nameof(SubTitle), 14, "ForegroundColorSecondary");

        // Hidden children take no room in a stack layout, so the 8-unit spacing falls only between
        // the parts that are shown; Padding keeps 20 units clear on every side.
        Content = new VerticalStackLayout
        {
            Spacing = 8,
            Padding = new Thickness(20),
            VerticalOptions = LayoutOptions.Center,
            Children = { image, title, subTitle },
        };
    }

    /// <summary>
    /// For example, NewLabel(nameof(Title), 18, "ForegroundColor") gives a centred label of size 18
    /// whose text and visibility both follow Title and whose colour follows the ForegroundColor
    /// resource.
    /// </summary>
    private Label NewLabel(string property, double fontSize, string colorKey)
    {
        var label = new Label { FontSize = fontSize, HorizontalTextAlignment = TextAlignment.Center };
        label.SetBinding(Label.TextProperty, new Binding(property, source: this));
        label.SetBinding(IsVisibleProperty, new Binding(property, source: this, converter: new IsStringNotEmptyToBooleanConverter()));
        label.SetDynamicResource(Label.TextColorProperty, colorKey);
        return label;
    }

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string SubTitle
    {
        get => (string)GetValue(SubTitleProperty);
        set => SetValue(SubTitleProperty, value);
    }
}
