namespace Lantedor.Mobile.UI.Components;

public class ExtendedDatePicker : DatePicker
{
    public event EventHandler DateSet;

    public static Microsoft.Maui.Controls.BindableProperty BorderColorProperty =
        Microsoft.Maui.Controls.BindableProperty.Create(nameof(BorderColor),
                                                        typeof(Color),
                                                        typeof(ExtendedDatePicker),
                                                        Color.FromRgba(255, 255, 255, 25));

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    /// <summary>
    /// Raises DateSet for callers that need to know a date was confirmed.
    /// </summary>
    public void InvokeDateSet()
    {
        DateSet?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Opens the dialog by clicking the native Android view; does nothing while no handler is
    /// attached.
    /// </summary>
    public static void FocusOn(ExtendedDatePicker datePicker)
    {
#if ANDROID
        (datePicker.Handler?.PlatformView as Android.Views.View)?.PerformClick();
#endif
    }
}
