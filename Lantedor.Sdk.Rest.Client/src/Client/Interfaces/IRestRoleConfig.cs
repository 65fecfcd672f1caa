using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Role Config interface
    /// </summary>
    public interface IRestRoleConfig : IFieldObject
    {
        /// <summary>
        /// The plugin type id this role configuration applies to
        /// </summary>
        Guid PluginType { get; set; }

        /// <summary>
        /// Plugin's name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Plugin's description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Flag indicating if the role supports 64 bits
        /// </summary>
        bool Supports64Bits { get; set; }

        /// <summary>
        /// The service domain (Video, Access, ...)
        /// </summary>
        string ServiceDomain { get; set; }

        /// <summary>
        /// The plugin executable name
        /// </summary>
        string PluginAssemblyLocation { get; set; }

        /// <summary>
        /// The plugin type full name
        /// </summary>
        string PluginTypeFullName { get; set; }

    }
}
