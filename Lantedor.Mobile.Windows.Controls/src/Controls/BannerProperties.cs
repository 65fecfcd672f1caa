/*
 * Exposes the banner's settings as plain properties, each reading and writing its BindableProperty
 * through GetValue and SetValue, so values from code, XAML, styles and bindings share one store
 * and raise the same change notifications. The static DefaultTextColor is one instance shared by
 * every banner, while DefaultFontSize is an instance property that returns 14 on every read.
 */
using System.Windows.Input;

namespace Lantedor.Mobile.Windows.Controls.Controls;

/// <summary>
/// Property accessors of the banner's bindable properties, and the defaults they start from.
/// </summary>
public partial class Banner
{
  /// <summary>
  /// Text colour used until a style or binding sets <see cref="TextColor"/>.
  /// </summary>
  public static readonly Color DefaultTextColor = Colors.White;

  /// <summary>
  /// Gets the size of the title and description texts.
  /// </summary>
  public double DefaultFontSize => 14;

  public string Icon
  {
    get => (string)GetValue(IconProperty);
    set => SetValue(IconProperty, value);
  }

  public Color FillColor
  {
    get => (Color)GetValue(FillColorProperty);
    set => SetValue(FillColorProperty, value);
  }

  public Color BannerAccentColor
  {
    get => (Color)GetValue(BannerAccentColorProperty);
    set => SetValue(BannerAccentColorProperty, value);
  }

  public Color TextColor
  {
    get => (Color)GetValue(TextColorProperty);
    set => SetValue(TextColorProperty, value);
  }

  public string PrimaryActionText
  {
    get => (string)GetValue(PrimaryActionTextProperty);
    set => SetValue(PrimaryActionTextProperty, value);
  }

  /// <summary>
  /// Each action pairs a text with a command held as separate values; setting one does not set the
  /// other.
  /// </summary>
  public ICommand PrimaryActionCommand
  {
    get => (ICommand)GetValue(PrimaryActionCommandProperty);
    set => SetValue(PrimaryActionCommandProperty, value);
  }

  public string SecondaryActionText
  {
    get => (string)GetValue(SecondaryActionTextProperty);
    set => SetValue(SecondaryActionTextProperty, value);
  }

  public ICommand SecondaryActionCommand
  {
    get => (ICommand)GetValue(SecondaryActionCommandProperty);
    set => SetValue(SecondaryActionCommandProperty, value);
  }

  /// <summary>
  /// A FormattedString rather than a string, so the title can be built from spans with their own
  /// styles; code must assign a FormattedString, so plain text goes in as a span.
  /// </summary>
  public FormattedString Title
  {
    get => (FormattedString)GetValue(TitleProperty);
    set => SetValue(TitleProperty, value);
  }

  public FormattedString Description
  {
    get => (FormattedString)GetValue(DescriptionProperty);
    set => SetValue(DescriptionProperty, value);
  }

  public bool ShowButtonsBottomRight
  {
    get => (bool)GetValue(ShowButtonsBottomRightProperty);
    set => SetValue(ShowButtonsBottomRightProperty, value);
  }

  public bool IsContextualBanner
  {
    get => (bool)GetValue(IsContextualBannerProperty);
    set => SetValue(IsContextualBannerProperty, value);
  }

  /// <summary>
  /// The getter casts the stored value to BannerSeverityType, so whatever is stored under
  /// SeverityTypeProperty must be of that enum type.
  /// </summary>
  public BannerSeverityType SeverityType
  {
    get => (BannerSeverityType)GetValue(SeverityTypeProperty);
    set => SetValue(SeverityTypeProperty, value);
  }
}
