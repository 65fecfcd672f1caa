using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface defining RootEntities Query parameters.
    /// </summary>
    public interface IRootEntitiesQuery
    {
        /// <summary>
        /// The display hidden from UI flag, used in plugin configuration entities get request.
        /// </summary>
        bool? DisplayHiddenFromUI { get; set; }

        /// <summary>
        /// The federated state (active | inactive | inaccessible | all).
        /// </summary>
        string FederatedState { get; set; }

        /// <summary>
        /// Fields list.
        /// </summary>
        List<string> Fields { get; }

        /// <summary>
        /// Page number.
        /// </summary>
        int? Page { get; set; }

        /// <summary>
        /// Page size.
        /// </summary>
        int? PageSize { get; set; }

        /// <summary>
        /// The partition GUID.
        /// </summary>
        System.Guid? SpecificPartition { get; set; }

        /// <summary>
        /// Additional fields flag.
        /// </summary>
        string ValidFlags { get; set; }
    }
}
