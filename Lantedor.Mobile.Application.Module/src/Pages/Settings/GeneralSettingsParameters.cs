using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.Settings
{
    /// <summary>
    /// This class hold specific data destinated to Settings page.
    /// </summary>
    /// <seealso cref="Lantedor.Mobile.Core.Navigation.NavigationParameters" />
    public sealed class GeneralSettingsParameters : NavigationParameters
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GeneralSettingsParameters"/> is offline.
        /// </summary>
        /// <value><c>true</c> if offline; otherwise, <c>false</c>.</value>
        public bool Offline { get; set; }
    }
}
