using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AccessControl.Services
{
    /// <summary>
    /// Service responsible for retrieving cardholders and visitors data using the Lantedor SDK.
    /// </summary>
    public interface ICardholderAndVisitorPagingService
    {
        /// <summary>
        /// Retrieves the next page of cardholders and visitors (other than the current requested user).
        /// </summary>
        /// <param name="nameFilter">
        /// A filter string to search for cardholders and visitors by name.
        /// Can be <see langword="null"/>, empty, or a partial name to filter results.
        /// </param>
        /// <param name="accessStatusFilter">Flags enumeration to filter on the cardholder access status.</param>
        /// <param name="sortingOptions">The sorting options to apply to the results.</param>
        /// <param name="pageSize">The maximum number of results to return. Must be greater than 0.</param>
        /// <param name="forceRestart">
        /// A value indicating whether the pagination should start over by discarding the previous query and resetting the cursor position.
        /// </param>
        /// <param name="cancellationToken">Optional cancellation token to cancel the operation.</param>
        /// <returns>An enumerable of <see cref="IEntity"/> objects representing the next page results.</returns>
        Task<IEnumerable<IEntity>> GetNextPageAsync(
            string? nameFilter,
            CardholderAccessStatusFilter accessStatusFilter,
            CardholderSortingOptions sortingOptions,
            int pageSize,
            bool forceRestart,
            CancellationToken cancellationToken = default);
    }
}
