using System;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an agent role
    /// </summary>
    /// <seealso cref="IEntity"/>
    public interface IAgentEntity : IEntity
    {
        /// <summary>
        /// Gets the agent type.
        /// </summary>
        /// <value>
        /// The agent type.
        /// </value>
        [Field("AgentType")]
        string AgentType { get; }

        /// <summary>
        /// Gets or sets the owner role that created the current agent.
        /// </summary>
        [Field("RoleId")]
        [FieldValidFlags(FieldValidFlag.Available)]
        Guid RoleId { get; set; }

        /// <summary>
        /// Gets or sets the guid to the agent's host.
        /// </summary>
        [Field("ServerId")]
        [FieldValidFlags(FieldValidFlag.Administration)]
        Guid ServerId { get; set; }

        /// <summary>
        /// Gets or sets server information to contact
        /// </summary>
        [Field("ServerInfo")]
        [FieldValidFlags(FieldValidFlag.Administration)]
        string ServerInfo { get; set; }

        /// <summary>
        /// Gets or sets specific agent configuration.
        /// </summary>
        [Field("SpecificConfigXml")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string SpecificConfigXml { get; set; }

        /// <summary>
        /// Gets or sets any xml defining custom data.
        /// </summary>
        [Field("XmlData")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string XmlData { get; set; }

        /// <summary>
        /// Gets host application's agent database status
        /// </summary>
        /// <returns>Returns agent database status.</returns>
        Task<IFieldObject> GetAgentDatabaseStatusAsync();
    }
}
