/*
 * A reusable view exposing three bindable properties: a hosted child view, a circle color
 * defaulting to black, and a circle size defaulting to 36, each stored through the
 * bindable-property system so bindings and styles can set them.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.UI.Components;

public partial class CircleContent : ContentView
{
    /// <summary>
    /// Registered under the name ContentView, which must match the CLR property for bindings by
    /// name to resolve.
    /// </summary>
    public static BindableProperty ContentViewProperty = BindableProperty.Create(nameof(ContentView), typeof(View), typeof(CircleContent));

    public View ContentView
    {
        get => (View)GetValue(ContentViewProperty);
        set => SetValue(ContentViewProperty, value);
    }

    public static BindableProperty CircleColorProperty = BindableProperty.Create(nameof(CircleColor), typeof(Color), typeof(CircleContent), Colors.Black);

    public Color CircleColor
    {
        get => (Color)GetValue(CircleColorProperty);
        set => SetValue(CircleColorProperty, value);
    }

    public static BindableProperty CircleSizeProperty = BindableProperty.Create(nameof(CircleSize), typeof(double), typeof(CircleContent), 36d);

    public double CircleSize
    {
        get => (double)GetValue(CircleSizeProperty);
        set => SetValue(CircleSizeProperty, value);
    }

    public CircleContent()
    {
        // Loads the view's generated markup.
        InitializeComponent();
    }
}
