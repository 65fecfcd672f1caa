/*
 * Declares the filter settings of an entity query: type and subtype names, Guids to match, include
 * or exclude, and scalar filters.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEntityQuery
    {
        /// <summary>
        /// The list and dictionary members have getters only, so callers fill the existing
        /// collections instead of replacing them.
        /// </summary>
        List<Guid> CustomEntityTypes { get; }
        string CustomFieldValues { get; set; }

        /// <summary>
        /// Scalar filters use nullable types, so an unset filter stays distinct from false or zero.
        /// </summary>
        bool? DisplayHiddenFromUI { get; set; }
        List<Guid> EntityOwnerTypes { get; }
        Dictionary<string, IList<string>> EntitySubTypes { get; }
        List<string> EntityTypes { get; }
        List<Guid> ExcludedGuids { get; }
        string FederatedState { get; set; }
        List<string> Fields { get; }
        List<Guid> Guids { get; }
        List<Guid> IncludedGuids { get; }
        int? LogicalId { get; set; }
        string Name { get; set; }
        string NameOrder { get; set; }
        int? Page { get; set; }
        int? PageSize { get; set; }
        Guid? Role { get; set; }
        List<Guid> RoleTypeIds { get; }
        List<string> RunningStates { get; }
        string ValidFlags { get; set; }
    }
}
