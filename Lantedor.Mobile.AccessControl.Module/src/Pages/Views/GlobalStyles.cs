namespace Lantedor.Mobile.AccessControl.Pages.Views;

/// <summary>
/// Names shared by the views and their styles.
/// </summary>
public static class GlobalStyles
{
    /// <summary>
    /// Visual states the buttons' styles define; a view moves a button to one with
    /// <see cref="VisualStateManager.GoToState"/>.
    /// </summary>
    public static class VisualState
    {
        public const string TopBarButtonEnabled = nameof(TopBarButtonEnabled);
        public const string TopBarButtonDisabled = nameof(TopBarButtonDisabled);
        public const string ButtonEnabled = nameof(ButtonEnabled);
        public const string ButtonDisabled = nameof(ButtonDisabled);
    }
}
