using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Pages.Settings
{
    /// <summary>
    /// This class hold specific data destinated to WhatsNew page.
    /// </summary>
    /// <seealso cref="Lantedor.Mobile.Core.Navigation.NavigationParameters" />
    public sealed class WhatsNewFeatureParameters : NavigationParameters
    {
        /// <summary>
        /// Gets or sets the new feature item.
        /// </summary>
        /// <value>The new feature item.</value>
        public IFeatureItem NewFeatureItem { get; set; }
    }
}
