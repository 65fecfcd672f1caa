// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Views;

/// <summary>
/// A bordered avatar: the picture in ImageSource when there is one, else the Text (initials).
/// </summary>
public class AvatarView : Border
{
    /// <summary>
    /// Text defaults to an empty string here, while the toolkit's AvatarView shows "?" by default.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(AvatarView), string.Empty);

    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(AvatarView));

    public static readonly BindableProperty BorderWidthProperty =
        BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(AvatarView), 1.0,
            propertyChanged: (bindable, _, newValue) => ((AvatarView)bindable).StrokeThickness = (double)newValue);

    public AvatarView()
    {
        StrokeThickness = BorderWidth;

        var label = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

        var image = new Image { Aspect = Aspect.AspectFill };
        image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
        image.SetBinding(IsVisibleProperty, new Binding(nameof(ImageSource), source: this, converter: new IsNotNullConverter()));

        Content = new Grid { Children = { label, image } };
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public double BorderWidth
    {
        get => (double)GetValue(BorderWidthProperty);
        set => SetValue(BorderWidthProperty, value);
    }

    sealed class IsNotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => value is not null;

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
    }
}
