using System.Globalization;
using Lantedor.Resources;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Sets the culture of <see cref="Language"/> on the current and future threads and on the
    /// string resources.
    /// </summary>
    public sealed class CultureService : ICultureService
    {
        /// <inheritdoc />
        public void SetCulture(Language language)
        {
            var culture = language switch
            {
                Language.French => ResourcesProvider.FrenchCulture,
                Language.Italian => ResourcesProvider.ItalianCulture,
                Language.Chinese => ResourcesProvider.TraditionalChineseCulture,
                Language.German => ResourcesProvider.GermanCulture,
                _ => ResourcesProvider.EnglishCulture,
            };

            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentUICulture = culture;
            Lantedor.Resources.Resources.Resources.Culture = culture;
            ResourcesProvider.CurrentCulture = culture;
        }
    }
}
