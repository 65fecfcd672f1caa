using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// Service responsible for recursively extracting all camera entities
    /// from a collection of Entity objects that may contain nested children.
    /// Avoids duplicate camera entities based on their unique identifier.
    /// </summary>
    public interface ICameraExtractorService
    {
        /// <summary>
        /// Extracts all camera entities from a collection of entities, including nested children entities.
        /// </summary>
        /// <param name="entities">The collection of entities to process.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>Enumerable of camera entities, without duplicates.</returns>
        Task<IEnumerable<ICameraEntity>> ExtractCamerasAsync(
            IEnumerable<IEntity> entities,
            CancellationToken cancellationToken = default);
    }
}
