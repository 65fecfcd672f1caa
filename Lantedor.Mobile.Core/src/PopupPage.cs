namespace Lantedor.Mobile.Core;

/// <summary>
/// A page shown above the current one as a popup: navigation always shows it as a modal page.
/// </summary>
public class PopupPage : ContentPage
{
    public PopupPage()
    {
        BackgroundColor = Color.FromRgba(0, 0, 0, 0.5);
    }
}
