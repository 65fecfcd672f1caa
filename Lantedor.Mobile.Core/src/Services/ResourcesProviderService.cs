using Lantedor.Resources;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IResourcesProviderService"/> over the shared <see cref="ResourcesProvider"/>.
    /// </summary>
    public sealed class ResourcesProviderService : IResourcesProviderService
    {
        /// <inheritdoc />
        public string GetString(string key) => ResourcesProvider.GetString(key);
    }
}
