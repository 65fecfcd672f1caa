namespace Lantedor.Mobile.UI.Components
{
    /// <summary>
    /// Provides methods to modify a page's system-level status bar.
    /// </summary>
    public static class StatusBar
    {
        /// <summary>
        /// Sets the status bar color on the current platform.<br/>
        /// Please note that on Android, we should also call <see cref="SetStyle"/> with <see cref="StatusBarStyle.Light"/> to make the StatusBar color applied correctly.<br/>
        /// Example: <code>
        /// protected override void OnAppearing()
        /// {
        ///     base.OnAppearing();
        ///     StatusBar.SetColor(Colors.Red);
        ///     StatusBar.SetStyle(StatusBarStyle.Light);
        /// }
        /// </code>
        ///  Please note that iOS does not support this property.
        /// </summary>
        /// <param name="color">A <see cref="Color"/> for the status bar color on the current platform.</param>
        public static void SetColor(Color color)
        {
            // Passes straight through to the toolkit; any platform limits are the toolkit's own.
            CommunityToolkit.Maui.Core.Platform.StatusBar.SetColor(color);
        }

        /// <summary>
        /// Sets the status bar style on the current platform.
        /// </summary>
        /// <param name="statusBarStyle">A <see cref="StatusBarStyle"/> for the text color on the current platform.</param>
        public static void SetStyle(StatusBarStyle statusBarStyle)
        {
            // The shared style enum is mapped onto the toolkit's own enum, so each added member
            // needs a case here.
            switch (statusBarStyle)
            {
                case StatusBarStyle.Light:
                    // Light maps to light content, meaning light text and icons meant for a dark
                    // background colour.
                    CommunityToolkit.Maui.Core.Platform.StatusBar.SetStyle(CommunityToolkit.Maui.Core.StatusBarStyle.LightContent);
                    break;
                case StatusBarStyle.Dark:
                    CommunityToolkit.Maui.Core.Platform.StatusBar.SetStyle(CommunityToolkit.Maui.Core.StatusBarStyle.DarkContent);
                    break;
                default:
                    // Any value without a case fails loudly rather than leaving the bar unchanged.
                    throw new NotSupportedException($"{statusBarStyle} is not supported. Please implement it.");
            }
        }
    }
}
