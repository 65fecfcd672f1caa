namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Image button that acknowledges each press: it dims while pressed and comes back when released,
/// so the user sees the press was taken even when its command gives no visible result at once.
/// <see cref="ImageButton.Command"/> runs with <see cref="ImageButton.CommandParameter"/> on release.
/// </summary>
public class AckableImageButton : ImageButton
{
    /// <summary>
    /// Opacity while pressed.
    /// </summary>
    private const double PressedOpacity = 0.4;

    public AckableImageButton()
    {
        BackgroundColor = Colors.Transparent;
        Pressed += (_, _) => Opacity = PressedOpacity;
        Released += (_, _) => Opacity = 1;
    }
}
