/*
 * Applies the light or dark color theme to the application-wide MAUI resource dictionary and lets
 * callers override the navigation bar colors. The instance listens to the persistent IsDarkMode
 * setting. Init and every change of that setting copy all keys of ThemeDark or ThemeLight into
 * Application.Current.Resources, then reapply any stored navigation override on the main thread.
 * The override, CurrentTheme and the color helpers are static, so they are shared by every
 * instance and usable without one. The string constants name resource keys for lookups such as
 * GetColor.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Windows.Controls.Themes;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;
using System;
using System.ComponentModel;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// Service used to switch theme back and forth.
    /// </summary>
    public sealed class ThemeService : IThemeService, IDisposable
    {
        /// <summary>
        /// Some constants share a value: StatusOfflineColor and OfflineColor both name
        /// "StatusOffline".
        /// </summary>
        public const string TroubleColor = "Trouble";
        public const string DisarmedColor = "Disarmed";
        public const string NormalColor = "Normal";
        public const string UnavailableColor = "Unavailable";
        public const string ActiveColor = "Active";
        public const string AccessStatusTransitionNeutralColor = "AccessStatusTransitionNeutral";
        public const string StatusOfflineColor = "StatusOffline";
        public const string AccessStatusTransitionActivateColor = "AccessStatusTransitionActivate";
        public const string AccessStatusTransitionDeactivateColor = "AccessStatusTransitionDeactivate";
        public const string AccessStatusRequestedColor = "AccessStatusRequested";
        public const string AccessStatusExpiredColor = "AccessStatusExpired";
        public const string AccessStatusStolenColor = "AccessStatusStolen";
        public const string AccessStatusLostColor = "AccessStatusLost";
        public const string AccessStatusInactiveColor = "AccessStatusInactive";
        public const string AccessStatusActiveColor = "AccessStatusActive";
        public const string ForegroundSecondaryColor = "ForegroundColorSecondary";
        public const string WarningColor = nameof(WarningColor);
        public const string MaintenanceColor = nameof(MaintenanceColor);
        public const string SuccessColor = nameof(SuccessColor);
        public const string BackgroundColor = nameof(BackgroundColor);
        public const string BackgroundColorLight = nameof(BackgroundColorLight);
        public const string LiveStreamColor = nameof(LiveStreamColor);
        public const string AvailableColor = "StatusAvailable";
        public const string AwayColor = "StatusAway";
        public const string BusyColor = "StatusBusy";
        public const string OfflineColor = "StatusOffline";
        public const string ErrorColor = nameof(ErrorColor);
        public const string TrustedServerColor = "TrustedServer";
        public const string UntrustedServerColor = "UntrustedServer";
        public const string UnreachableServerColor = "UnreachableServer";
        public const string UnknownServerColor = "UnknownServer";
        public const string ReadHitColor = nameof(ReadHitColor);
        public const string ReadNoPermitColor = nameof(ReadNoPermitColor);
        public const string ReadNoPlateColor = nameof(ReadNoPlateColor);
        public const string ReadNoPermitValidationColor = nameof(ReadNoPermitValidationColor);
        public const string ReadValidColor = nameof(ReadValidColor);
        public const string ForegroundColor = nameof(ForegroundColor);
        public const string AccentColor = "Accent";
        public const string NavigationBackgroundColor = nameof(NavigationBackgroundColor);
        public const string NavigationForegroundColor = nameof(NavigationForegroundColor);
        public const string NavigationSubtitleForegroundColor = nameof(NavigationSubtitleForegroundColor);
        public const string WidgetIconTintColor = nameof(WidgetIconTintColor);

        /// <summary>
        /// User overriden header color.
        /// </summary>
        private static Color s_overriddenBackgroundColor;

        private readonly IGeneralPersistentSettings _generalPersistentSettings;
        private readonly IThreadService _threadService;

        /// <inheritdoc/>
        public static Theme CurrentTheme { get; set; }

        /// <summary>
        /// Initializes an instance of the <see cref="ThemeService" /> class.
        /// </summary>
        public ThemeService(IGeneralPersistentSettings generalPersistentSettings, IThreadService threadService)
        {
            _generalPersistentSettings = generalPersistentSettings;
            // The handler stays attached to the settings object until Dispose removes it.
            _generalPersistentSettings.PropertyChanged += OnGeneralSettingsPropertyChanged;
            _threadService = threadService;
        }

        public void Dispose()
        {
            _generalPersistentSettings.PropertyChanged -= OnGeneralSettingsPropertyChanged;
        }

        /// <inheritdoc />
        public void Init()
        {
            // Must be called to apply the stored theme, since the constructor only subscribes and
            // applies nothing.
            ReevaluateIsDarkMode();
        }

        /// <inheritdoc />
        public static Color GetColor(string name)
        {
            // Reads the live application resources, so the result reflects whatever theme and
            // override are currently applied.
            object color = Microsoft.Maui.Controls.Application.Current.Resources[name];

            if (color is Color resultColor)
                return resultColor;

            // A value of any other type is reported with its runtime type rather than converted.
            throw new InvalidCastException($"The requested color {name} is not a Color but a {color.GetType()}!");
        }

        /// <inheritdoc />
        public static void OverrideMainColor(Color color)
        {
            // Stores the color first so later theme switches can reapply it. The foreground and
            // subtitle colors come from ThemeLight when IsColorLight judges the background light,
            // and from ThemeDark otherwise.
            s_overriddenBackgroundColor = color;
            Microsoft.Maui.Controls.Application.Current.Resources[NavigationBackgroundColor] = s_overriddenBackgroundColor;
            var isColorLight = IsColorLight(color);
            Microsoft.Maui.Controls.Application.Current.Resources[NavigationForegroundColor] = isColorLight ? new ThemeLight()[NavigationForegroundColor] : new ThemeDark()[NavigationForegroundColor];
            Microsoft.Maui.Controls.Application.Current.Resources[NavigationSubtitleForegroundColor] = isColorLight ? new ThemeLight()[NavigationSubtitleForegroundColor] : new ThemeDark()[NavigationSubtitleForegroundColor];
        }

        public static void ResetMainColor(bool force=false)
        {
            // Without force, this does nothing when no override is stored; force rewrites the
            // three navigation keys regardless.
            if (!force && s_overriddenBackgroundColor == null)
                return;

            s_overriddenBackgroundColor = null;
            // Restores from a fresh dictionary of the current theme: a Light CurrentTheme picks
            // ThemeLight and any other value picks ThemeDark.
            var resources = CurrentTheme == Theme.Light ? new ThemeLight() as Microsoft.Maui.Controls.ResourceDictionary : new ThemeDark();
            Microsoft.Maui.Controls.Application.Current.Resources[NavigationBackgroundColor] = resources[NavigationBackgroundColor];
            Microsoft.Maui.Controls.Application.Current.Resources[NavigationForegroundColor] = resources[NavigationForegroundColor];
            Microsoft.Maui.Controls.Application.Current.Resources[NavigationSubtitleForegroundColor] = resources[NavigationSubtitleForegroundColor];
        }

        /// <summary>
        /// Computes a weighted brightness of the RGB channels scaled to 0-255, truncates it to int
        /// and calls the color light above 130; alpha is ignored. White gives sqrt(255² × 1.0) =
        /// 255, light. Pure red gives sqrt(65025 × .241) ≈ 125, not light. Pure green gives ≈ 212,
        /// light. Mid grey at 0.5 gives 127, not light.
        /// </summary>
        public static bool IsColorLight(Color c)
        {
            float red = c.Red * 255f;
            float green = c.Green * 255f;
            float blue = c.Blue * 255f;

            int hsp = (int)Math.Sqrt(red * red * .241 + green * green * .691 + blue * blue * .068);

            return hsp > 130 ? true : false;
        }

        private void GoDark()
        {
            // CurrentTheme is updated as well as the resources, so a later ResetMainColor restores
            // from the dark theme.
            CurrentTheme = Theme.Dark;
            OverrideResources(new ThemeDark());
        }

        private void GoLight()
        {
            CurrentTheme = Theme.Light;
            OverrideResources(new ThemeLight());
        }

        /// <summary>
        /// Copies every key of the theme dictionary into the application resources and leaves keys
        /// not in the theme as they are. This overwrites the navigation keys, so the stored
        /// override is reapplied afterwards in a callback queued onto the main thread.
        /// </summary>
        private void OverrideResources(Microsoft.Maui.Controls.ResourceDictionary resourceDictionary)
        {
            var resources = Microsoft.Maui.Controls.Application.Current.Resources;

            foreach (string key in resourceDictionary.Keys)
            {
                resources[key] = resourceDictionary[key];
            }

            _threadService.InvokeOnMainThread(() =>
            {
                // Reads the static field when the callback runs, so an override cleared by then is
                // not restored.
                if (s_overriddenBackgroundColor is not null)
                {
                    OverrideMainColor(s_overriddenBackgroundColor);
                }
            });
        }

        private void ReevaluateIsDarkMode()
        {
            if (_generalPersistentSettings.IsDarkMode)
            {
                GoDark();
            }
            else
            {
                GoLight();
            }
        }

        private void OnGeneralSettingsPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Other setting changes are ignored, and a dark mode change reapplies the whole theme.
            if (propertyChangedEventArgs.PropertyName == nameof(IGeneralPersistentSettings.IsDarkMode))
            {
                ReevaluateIsDarkMode();
            }
        }
    }
}
