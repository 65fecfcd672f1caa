/*
 * Defines a content view whose settings are bindable properties for an icon, three lines of text,
 * an options command, a separator and a busy indicator. Each CLR property reads and writes its
 * BindableProperty through GetValue and SetValue. The constructor calls InitializeComponent to
 * build the content. Only the icon's vertical alignment has a change callback. It converts the
 * TextAlignment into a row index and row span and writes them to IconRow and IconRowSpan, whose
 * setters are internal so that outside callers steer them through the alignment.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using System.Windows.Input;
using Grid = Microsoft.Maui.Controls.Grid;
using ImageSource = Microsoft.Maui.Controls.ImageSource;
using Microsoft.Maui;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class ActionableViewCell : ExtendedContentView
{
    public static readonly BindableProperty IsEditableProperty =
        BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(ActionableViewCell));

    /// <summary>
    /// Defaults to true, unlike every other bool property here: IsEditable, ShowTertiaryInfo,
    /// IsOptionsIconVisible, IsSeparatorVisible and ActivityIndicatorVisible all start false.
    /// </summary>
    public static readonly BindableProperty IsEnabledProperty =
        BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(ActionableViewCell), true);

    public static BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(ActionableViewCell));

    /// <summary>
    /// The Center default must match the IconRow default of 0 and the IconRowSpan default of 2,
    /// because the change callback does not run for a property's default value. Changing this
    /// default without those two would leave the icon placed as for Center.
    /// </summary>
    public static BindableProperty IconVerticalAlignmentProperty =
        BindableProperty.Create(nameof(IconVerticalAlignment),
            typeof(TextAlignment),
            typeof(ActionableViewCell),
            TextAlignment.Center,
            propertyChanged: OnIconVerticalAlignmentPropertyChanged);

    /// <summary>
    /// Kept at 0 so it equals GetIconRow(Center) for the default alignment.
    /// </summary>
    public static BindableProperty IconRowProperty =
        BindableProperty.Create(nameof(IconRow), typeof(int), typeof(ActionableViewCell), 0);

    /// <summary>
    /// Kept at 2 so it equals GetIconRowSpan(Center); starting from row 0, a span of 2 covers rows
    /// 0 and 1, the only row indices this class produces.
    /// </summary>
    public static BindableProperty IconRowSpanProperty =
        BindableProperty.Create(nameof(IconRowSpan), typeof(int), typeof(ActionableViewCell), 2);

    /// <summary>
    /// White by default, whereas the secondary and tertiary text colors have no default and read as
    /// null until set.
    /// </summary>
    public static readonly BindableProperty IconColorProperty =
        BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(ActionableViewCell), Colors.White);

    /// <summary>
    /// The default is written as 24.0 because the property type is double and the default value has
    /// to match that type.
    /// </summary>
    public static readonly BindableProperty IconSizeProperty =
        BindableProperty.Create(nameof(IconSize), typeof(double), typeof(ActionableViewCell), 24.0);

    public static readonly BindableProperty PrimaryInfoProperty =
        BindableProperty.Create(nameof(PrimaryInfo), typeof(string), typeof(ActionableViewCell));

    public static readonly BindableProperty PrimaryPlaceholderProperty =
        BindableProperty.Create(nameof(PrimaryPlaceholder), typeof(string), typeof(ActionableViewCell));

    /// <summary>
    /// Computed once, when the type's static fields are initialized, from the Medium named size for
    /// ExtendedLabel; it does not follow later changes to named sizes.
    /// </summary>
    public static readonly BindableProperty PrimaryInfoTextSizeProperty =
        BindableProperty.Create(nameof(PrimaryInfoTextSize),
            typeof(double),
            typeof(ActionableViewCell),
            Microsoft.Maui.Controls.Device.GetNamedSize(NamedSize.Medium, typeof(ExtendedLabel))
        );

    public static readonly BindableProperty PrimaryInfoTextMaxLinesProperty =
        BindableProperty.Create(nameof(PrimaryInfoTextMaxLines), typeof(int), typeof(ActionableViewCell), 1);

    public static readonly BindableProperty PrimaryTextFontAttributeProperty =
        BindableProperty.Create(nameof(PrimaryTextFontAttribute), typeof(FontAttributes),
            typeof(ActionableViewCell), FontAttributes.None);

    public static readonly BindableProperty SecondaryInfoProperty =
        BindableProperty.Create(nameof(SecondaryInfo), typeof(string), typeof(ActionableViewCell));

    public static readonly BindableProperty SecondaryInfoTextColorProperty =
        BindableProperty.Create(nameof(SecondaryInfoTextColor), typeof(Color), typeof(ActionableViewCell));

    /// <summary>
    /// Same one-time computation as the primary size, but from the Small named size.
    /// </summary>
    public static readonly BindableProperty SecondaryInfoTextSizeProperty =
        BindableProperty.Create(nameof(SecondaryInfoTextSize),
            typeof(double),
            typeof(ActionableViewCell),
            Microsoft.Maui.Controls.Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel))
        );

    public static readonly BindableProperty TertiaryInfoProperty =
        BindableProperty.Create(nameof(TertiaryInfo), typeof(string), typeof(ActionableViewCell));

    public static readonly BindableProperty TertiaryInfoTextColorProperty =
        BindableProperty.Create(nameof(TertiaryInfoTextColor), typeof(Color), typeof(ActionableViewCell));

    /// <summary>
    /// Defaults to false; nothing in this class ties it to whether TertiaryInfo holds any text.
    /// </summary>
    public static readonly BindableProperty ShowTertiaryInfoProperty =
        BindableProperty.Create(nameof(ShowTertiaryInfo), typeof(bool), typeof(ActionableViewCell));


    /// <summary>
    /// Shares the Small named-size default with the secondary text, computed once at type
    /// initialization.
    /// </summary>
    public static readonly BindableProperty TertiaryInfoTextSizeProperty =
        BindableProperty.Create(nameof(TertiaryInfoTextSize),
            typeof(double),
            typeof(ActionableViewCell),
            Microsoft.Maui.Controls.Device.GetNamedSize(NamedSize.Small, typeof(ExtendedLabel))
        );

    public static readonly BindableProperty IsOptionsIconVisibleProperty =
        BindableProperty.Create(nameof(IsOptionsIconVisible), typeof(bool), typeof(ActionableViewCell));

    public static readonly BindableProperty IsSeparatorVisibleProperty =
        BindableProperty.Create(nameof(IsSeparatorVisible), typeof(bool), typeof(ActionableViewCell), false);

    /// <summary>
    /// Null by default; the property only stores the command and does not consult CanExecute
    /// itself.
    /// </summary>
    public static readonly BindableProperty OptionsCommandProperty =
        BindableProperty.Create(nameof(OptionsCommand), typeof(ICommand), typeof(ActionableViewCell));

    /// <summary>
    /// Typed as object, so any value, including null, is stored as given, and the getter returns it
    /// without a cast.
    /// </summary>
    public static readonly BindableProperty OptionsCommandParameterProperty =
        BindableProperty.Create(nameof(OptionsCommandParameter), typeof(object), typeof(ActionableViewCell));

    public static readonly BindableProperty RowSpacingProperty =
        BindableProperty.Create(nameof(RowSpacing), typeof(int), typeof(ActionableViewCell), 8);

    public static readonly BindableProperty ActivityIndicatorVisibleProperty =
        BindableProperty.Create(nameof(ActivityIndicatorVisible), typeof(bool), typeof(ActionableViewCell), false);

    public bool IsEditable
    {
        get => (bool)GetValue(IsEditableProperty);
        set => SetValue(IsEditableProperty, value);
    }

    public bool IsEnabled
    {
        get => (bool)GetValue(IsEnabledProperty);
        set => SetValue(IsEnabledProperty, value);
    }

    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public TextAlignment IconVerticalAlignment
    {
        get => (TextAlignment)GetValue(IconVerticalAlignmentProperty);
        set => SetValue(IconVerticalAlignmentProperty, value);
    }

    public int IconRow
    {
        get => (int)GetValue(IconRowProperty);
        // Written by OnIconVerticalAlignmentPropertyChanged; a direct set from inside the assembly
        // lasts only until IconVerticalAlignment next changes and the callback overwrites it.
        internal set => SetValue(IconRowProperty, value);
    }

    public int IconRowSpan
    {
        get => (int)GetValue(IconRowSpanProperty);
        // Same rule as IconRow: the alignment callback recomputes it on every alignment change.
        internal set => SetValue(IconRowSpanProperty, value);
    }

    public double IconSize
    {
        get => (double)GetValue(IconSizeProperty);
        set => SetValue(IconSizeProperty, value);
    }

    public Color IconColor
    {
        get => (Color)GetValue(IconColorProperty);
        set => SetValue(IconColorProperty, value);
    }

    public string PrimaryInfo
    {
        get => (string)GetValue(PrimaryInfoProperty);
        set => SetValue(PrimaryInfoProperty, value);
    }

    public string PrimaryPlaceholder
    {
        get => (string)GetValue(PrimaryPlaceholderProperty);
        set => SetValue(PrimaryPlaceholderProperty, value);
    }

    public double PrimaryInfoTextSize
    {
        get => (double)GetValue(PrimaryInfoTextSizeProperty);
        set => SetValue(PrimaryInfoTextSizeProperty, value);
    }

    public int PrimaryInfoTextMaxLines
    {
        get => (int)GetValue(PrimaryInfoTextMaxLinesProperty);
        set => SetValue(PrimaryInfoTextMaxLinesProperty, value);
    }

    public FontAttributes PrimaryTextFontAttribute
    {
        get => (FontAttributes)GetValue(PrimaryTextFontAttributeProperty);
        set => SetValue(PrimaryTextFontAttributeProperty, value);
    }

    public string SecondaryInfo
    {
        get => (string)GetValue(SecondaryInfoProperty);
        set => SetValue(SecondaryInfoProperty, value);
    }

    public Color SecondaryInfoTextColor
    {
        get => (Color)GetValue(SecondaryInfoTextColorProperty);
        set => SetValue(SecondaryInfoTextColorProperty, value);
    }

    public double SecondaryInfoTextSize
    {
        get => (double)GetValue(SecondaryInfoTextSizeProperty);
        set => SetValue(SecondaryInfoTextSizeProperty, value);
    }

    public string TertiaryInfo
    {
        get => (string)GetValue(TertiaryInfoProperty);
        set => SetValue(TertiaryInfoProperty, value);
    }

    public Color TertiaryInfoTextColor
    {
        get => (Color)GetValue(TertiaryInfoTextColorProperty);
        set => SetValue(TertiaryInfoTextColorProperty, value);
    }

    public bool ShowTertiaryInfo
    {
        get => (bool)GetValue(ShowTertiaryInfoProperty);
        set => SetValue(ShowTertiaryInfoProperty, value);
    }

    public double TertiaryInfoTextSize
    {
        get => (double)GetValue(TertiaryInfoTextSizeProperty);
        set => SetValue(TertiaryInfoTextSizeProperty, value);
    }

    public bool IsSeparatorVisible
    {
        get => (bool)GetValue(IsSeparatorVisibleProperty);
        set => SetValue(IsSeparatorVisibleProperty, value);
    }

    public bool IsOptionsIconVisible
    {
        get => (bool)GetValue(IsOptionsIconVisibleProperty);
        set => SetValue(IsOptionsIconVisibleProperty, value);
    }

    public ICommand OptionsCommand
    {
        get => (ICommand)GetValue(OptionsCommandProperty);
        set => SetValue(OptionsCommandProperty, value);
    }

    public object OptionsCommandParameter
    {
        get => GetValue(OptionsCommandParameterProperty);
        set => SetValue(OptionsCommandParameterProperty, value);
    }

    public int RowSpacing
    {
        get => (int)GetValue(RowSpacingProperty);
        set => SetValue(RowSpacingProperty, value);
    }

    public bool ActivityIndicatorVisible
    {
        get => (bool)GetValue(ActivityIndicatorVisibleProperty);
        set => SetValue(ActivityIndicatorVisibleProperty, value);
    }

    /// <summary>
    /// No other setup is done here, so icon placement relies on the IconRow and IconRowSpan
    /// defaults until IconVerticalAlignment is first changed.
    /// </summary>
    public ActionableViewCell()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs when IconVerticalAlignment changes, but not for its initial default. It recomputes both
    /// placement values from the new alignment: End gives row 1 with span 1, Center gives row 0
    /// with span 2, and Start gives row 0 with span 1.
    /// </summary>
    private static void OnIconVerticalAlignmentPropertyChanged(BindableObject bindable, object oldValue,
        object newValue)
    {
        // The pattern match both tests and casts, giving typed access to the internal setters
        // below; any other bindable type is ignored.
        if (bindable is not ActionableViewCell cell) return;

        // A null or non-TextAlignment value leaves IconRow and IconRowSpan unchanged rather than
        // failing on a cast.
        if (newValue is not TextAlignment textAlignment) return;

        // Both values come from the same alignment so row and span stay consistent; updating only
        // one could, for example, leave a span of 2 starting at row 1.
        cell.IconRow = GetIconRow(textAlignment);
        cell.IconRowSpan = GetIconRowSpan(textAlignment);
    }

    /// <summary>
    /// Only End moves the icon to row 1; Start, Center and any other TextAlignment value use row 0.
    /// </summary>
    internal static int GetIconRow(TextAlignment textAlignment) =>
        textAlignment == TextAlignment.End ? 1 : 0;

    /// <summary>
    /// Only Center gets a span of 2, covering rows 0 and 1 from row 0. Every other value gets 1, so
    /// combined with GetIconRow, End occupies row 1 alone and Start occupies row 0 alone.
    /// </summary>
    internal static int GetIconRowSpan(TextAlignment textAlignment) =>
        textAlignment == TextAlignment.Center ? 2 : 1;
}
