namespace Lantedor.Mobile.Windows.Controls.Services;

/// <summary>
/// Represents a service that manages the application theme and its associated color dictionary.
/// </summary>
public interface IThemeService
{
    /// <summary>
    /// Initializes the theme service, setting up the application's color dictionary and default theme.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This method should be called during application initialization to ensure proper theme setup.
    /// It establishes the color dictionary overrides, applies the persisted theme or system theme,
    /// and ensures <see cref="OnSystemThemeChanged"/> subscription is in place.
    /// </para>
    /// <para>
    /// The initialization logic:
    /// <list type="bullet">
    /// <item>If a theme preference is persisted, applies that theme regardless of system settings</item>
    /// <item>If no preference exists and system supports theming, applies system theme</item>
    /// <item>If no preference exists and system doesn't support theming, defaults to Light theme</item>
    /// </list>
    /// </para>
    /// </remarks>
    void Init();
}
