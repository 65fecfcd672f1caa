using Lantedor.Resources;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Switches the language the application shows its texts in.
    /// </summary>
    public interface ICultureService
    {
        /// <summary>
        /// Makes <paramref name="language"/> the language of the application's texts and formats.
        /// </summary>
        void SetCulture(Language language);
    }
}
