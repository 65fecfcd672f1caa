/*
 * Registers the bindable properties behind the Banner control: an icon, fill, accent and text
 * colours, primary and secondary action labels with their commands, a formatted title and
 * description, two layout flags and a severity. Every property is created with BindingMode.TwoWay
 * as its default, so a value changed on the control also flows back to a bound source unless a
 * binding overrides the mode.
 */
using Microsoft.Maui.Controls;
using System.Windows.Input;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class Banner : ExtendedContentView
{
  public static BindableProperty IconProperty =
    BindableProperty.Create("Icon", typeof(string), typeof(Banner), null, BindingMode.TwoWay);

  /// <summary>
  /// Color is a reference type, so default(Color) leaves FillColor, and BannerAccentColor below,
  /// null until a value is set or bound.
  /// </summary>
  public static readonly BindableProperty FillColorProperty =
    BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(Banner), default(Color), BindingMode.TwoWay);

  public static readonly BindableProperty BannerAccentColorProperty =
    BindableProperty.Create(nameof(BannerAccentColor), typeof(Color), typeof(Banner), default(Color), BindingMode.TwoWay);

  /// <summary>
  /// Unlike the other colours, text colour starts from DefaultTextColor instead of null.
  /// </summary>
  public static readonly BindableProperty TextColorProperty =
    BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Banner), DefaultTextColor, BindingMode.TwoWay);

  public static BindableProperty PrimaryActionTextProperty =
    BindableProperty.Create("PrimaryActionText", typeof(string), typeof(Banner), null, BindingMode.TwoWay);

  public static readonly BindableProperty PrimaryActionCommandProperty =
    BindableProperty.Create(nameof(PrimaryActionCommand), typeof(ICommand), typeof(Banner), null, BindingMode.TwoWay);

  public static BindableProperty SecondaryActionTextProperty =
    BindableProperty.Create("SecondaryActionText", typeof(string), typeof(Banner), null, BindingMode.TwoWay);

  public static readonly BindableProperty SecondaryActionCommandProperty =
    BindableProperty.Create(nameof(SecondaryActionCommand), typeof(ICommand), typeof(Banner), null, BindingMode.TwoWay);

  /// <summary>
  /// Title and Description hold FormattedString values, so each can mix spans with different
  /// styling.
  /// </summary>
  public static readonly BindableProperty TitleProperty =
    BindableProperty.Create(nameof(Title), typeof(FormattedString), typeof(Banner), null, BindingMode.TwoWay);

  public static readonly BindableProperty DescriptionProperty =
    BindableProperty.Create(nameof(Description), typeof(FormattedString), typeof(Banner), null, BindingMode.TwoWay);

  public static readonly BindableProperty ShowButtonsBottomRightProperty =
    BindableProperty.Create(nameof(ShowButtonsBottomRight), typeof(bool), typeof(Banner), null, BindingMode.TwoWay);

  public static readonly BindableProperty IsContextualBannerProperty =
    BindableProperty.Create(nameof(IsContextualBanner), typeof(bool), typeof(Banner), false, BindingMode.TwoWay);

  /// <summary>
  /// A banner whose severity is never set is treated as BannerSeverityType.Info.
  /// </summary>
  public static readonly BindableProperty SeverityTypeProperty =
    BindableProperty.Create(nameof(SeverityType), typeof(BannerSeverityType), typeof(Banner), BannerSeverityType.Info, BindingMode.TwoWay);
}
