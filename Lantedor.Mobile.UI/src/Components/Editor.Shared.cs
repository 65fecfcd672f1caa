/*
 * Extends the MAUI editor with a cap on its measured height. OnMeasure takes the base measurement
 * and clamps only the height to MaxHeight, and only when MaxHeight is positive; the width passes
 * through unchanged.
 */
namespace Lantedor.Mobile.UI.Components;

public class ExtendedEditor : Editor
{
    /// <summary>
    /// Defaults to false and is bound one-way; the measuring logic in this class never reads it.
    /// </summary>
    public static readonly BindableProperty KeyboardAdjustResizeProperty = BindableProperty.Create(nameof(KeyboardAdjustResize),
                                                                                                    typeof(bool),
                                                                                                    typeof(ExtendedEditor),
                                                                                                    false,
                                                                                                    BindingMode.OneWay);

    /// <summary>
    /// The default of 0 means no cap; a value of zero or below leaves the measured height as the
    /// base produced it.
    /// </summary>
    public static readonly BindableProperty MaxHeightProperty = BindableProperty.Create(nameof(MaxHeight),
                                                                                        typeof(double),
                                                                                        typeof(ExtendedEditor),
                                                                                        0.0d,
                                                                                        BindingMode.OneWay);

    public bool KeyboardAdjustResize
    {
        get => (bool)GetValue(KeyboardAdjustResizeProperty);
        set => SetValue(KeyboardAdjustResizeProperty, value);
    }

    public double MaxHeight
    {
        get => (double)GetValue(MaxHeightProperty);
        set => SetValue(MaxHeightProperty, value);
    }

    protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
    {
        var result = base.OnMeasure(widthConstraint, heightConstraint);

        // Example: a base request 300 high with MaxHeight 120 gives 120, a request 80 high stays
        // 80, and with MaxHeight 0 the 300 stays. Only the base Request is read here.
        return new SizeRequest(new Size(result.Request.Width, MaxHeight > 0 ? Math.Min(MaxHeight, result.Request.Height) : result.Request.Height));
    }
}
