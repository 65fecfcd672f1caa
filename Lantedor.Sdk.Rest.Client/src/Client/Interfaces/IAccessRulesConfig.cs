using System;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// This interface simplified version of (AccessRuleConfig) which is used in built-in grand entity types like IAccessControlUnitEntity.
    /// </summary>
    public interface IAccessRulesConfig : IFieldObject
    {
        /// <summary>
        /// Gets or sets the access rule unique identifier.
        /// </summary>
        Guid AccessRule { get; set; }

        /// <summary>
        /// Gets or sets the access point side.
        /// </summary>
        string Side { get; set; }
    }
}
