using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an MLPI rule entity.
    /// </summary>
    public interface IMlpiRuleEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the LPR manager associated with this rule.
        /// </summary>
        [Field(nameof(LprManager))]
        System.Guid LprManager { get; set; }

        /// <summary>
        /// Asynchronously retrieves a list of locations related to the MLPI rule.
        /// </summary>
        /// <returns>A task representing the asynchronous operation, containing a list of IFieldObject that represents the MLPI locations.</returns>
        Task<List<IFieldObject>> GetMlpiLocationsAsync();
    }
}
